/*
 * One survey entry of a taker, with times, state, score, live flag and tenant.
 */
using System;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class SurveyAssignmentTakerEntryDto 
    {
        public virtual long SurveyAssignmentTakerId { get; set; }
        /// <summary>
        /// Non-nullable, unlike the exam entry times, so an unset start or finish reads as
        /// DateTime.MinValue.
        /// </summary>
        public virtual DateTime StartDate { get; set; }
        public virtual DateTime FinishDate { get; set; }
        public virtual SurveyState? SurveyState { get; set; }

        public float? Score { get; set; }
        public virtual bool IsLive { get; set; }
        public virtual int? TenantId { get; set; }
    }
}
