using DordaNor.Models.Dto.TaskDto;

namespace DordaNor.Models.Dto.TrainingDto
{
    /// <summary>
    /// Task row of a training participant list; pairs with TrainingParticipantSurveyItemDto.
    /// </summary>
    public class TrainingParticipantTaskItemDto : TrainingParticipantItemDto
    {
        /// <summary>
        /// Null when no task assignment is linked.
        /// </summary>
        public virtual long? TaskAssignmentId { get; set; }
        public virtual TaskAssignmentDto TaskAssignment { get; set; }
    }
}
