/*
 * A task assignment, adding to the inherited grade and completion fields the task id, auto-assign,
 * status, reject reason, completion status and withdrawable flags.
 */
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class TaskAssignmentDto : EventAssignmentBaseDto
    {
        public virtual long TaskId { get; set; }

        public virtual bool IsAutoAssign { get; set; }

        public virtual bool InTow { get; set; }

        public virtual TaskAssignmentStatus Status { get; set; }

        public virtual string ReasonForReject { get; set; }

        public virtual TaskAssignmentCompleteStatus CompleteStatus { get; set; }

        public virtual bool IsWithdrawable { get; set; }
    }
}
