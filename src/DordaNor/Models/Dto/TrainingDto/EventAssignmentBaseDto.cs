/*
 * Base for the exam taker, survey taker and task assignment DTOs; grade and completion time are
 * nullable, so unset means null.
 */
using System;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class EventAssignmentBaseDto
    {
        public virtual float? Grade { get; set; }
        public virtual CompletionStatus CompletionStatus { get; set; }
        public virtual DateTime? CompletionTime { get; set; }
    }
}
