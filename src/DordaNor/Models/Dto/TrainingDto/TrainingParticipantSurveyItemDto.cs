/*
 * A training participant item extended with an optional link to a survey taker.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingParticipantSurveyItemDto : TrainingParticipantItemDto
    {
        public virtual long? SurveyAssignmentTakerId { get; set; }
        public virtual SurveyAssignmentTakerDto SurveyAssignmentTaker { get; set; }
    }
}
