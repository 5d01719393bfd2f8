/*
 * Participant item for content, adding a decimal progress measure.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingParticipantContentItemDto : TrainingParticipantItemDto
    {
        public virtual decimal ProgressMeasure { get; set; }
    }
}
