/*
 * Links an exam to a category; question min and max limits and order are typed object, so any
 * value fits.
 */
using System;

namespace DordaNor.Models.Exams{
public class ExamCategory
    {
        public System.Int64 Id { get; set; }
        public System.Int64 CategoryId { get; set; }
        public System.Int64 ExamId { get; set; }
        public System.Object QuestionMinLimit { get; set; }
        public System.Object QuestionMaxLimit { get; set; }
        public System.Object Order { get; set; }
    }
}
