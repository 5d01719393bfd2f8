using DordaNor.Models.Dto.TaskDto;

namespace DordaNor.Models.Dto.TrainingDto
{
    /// <summary>
    /// Survey row of a training participant list; the base class supplies the shared participant
    /// fields.
    /// </summary>
    public class TrainingParticipantSurveyItemDto : TrainingParticipantItemDto
    {
        /// <summary>
        /// Null when no survey taker record is linked.
        /// </summary>
        public virtual long? SurveyAssignmentTakerId { get; set; }
        public virtual SurveyAssignmentTakerDto SurveyAssignmentTaker { get; set; }
    }

    /// <summary>
    /// Task row of a training participant list; pairs with the survey variant above.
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
