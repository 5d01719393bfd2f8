/*
 * One taker's exam entry with optional times, state and score.
 */
using System;
using DordaNor.Models.Exams;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class ExamAssignmentTakerEntryDto
    {
        public long Id { get; set; }
        public virtual long ExamAssignmentTakerId { get; set; }
        public virtual DateTime? StartDate { get; set; }
        public virtual DateTime? FinishDate { get; set; }
        /// <summary>
        /// Nullable, so null means no state was set, unlike the non-nullable ExamState on
        /// ExamAssignmentTakerEntry.
        /// </summary>
        public virtual ExamConsts.ExamState? ExamState { get; set; }

        public float? Score { get; set; }
    }
}
