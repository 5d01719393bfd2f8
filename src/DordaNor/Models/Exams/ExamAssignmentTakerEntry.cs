/*
 * One taker entry with optional start and finish, state and optional score.
 */
using System;
using static DordaNor.Models.Exams.ExamConsts;

namespace DordaNor.Models.Exams{
public class ExamAssignmentTakerEntry
    {
        public System.Int64 Id { get; set; }
        public System.Int64 ExamAssignmentTakerId { get; set; }
        public virtual System.Nullable<System.DateTime> StartDate { get; set; }
        public virtual System.Nullable<System.DateTime> FinishDate { get; set; }
        /// <summary>
        /// Non-nullable, so a new instance reads Completed, the enum's 0 member.
        /// </summary>
        public virtual ExamState ExamState { get; set; }
        public System.Nullable<System.Single> Score { get; set; }
    }
}
