/*
 * Places a question in an exam; Order is nullable, so a question may have no set position.
 */
using System;

namespace DordaNor.Models.Exams {
public class QuestionOrder
    {
        public System.Int64 ExamId { get; set; }
         public System.Int64 QuestionId { get; set; }
         public Question Question { get; set; }
        public System.Nullable<System.Int64> Order { get; set; }
         public System.Int64 Id { get; set; }
    }
}
