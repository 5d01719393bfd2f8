/*
 * Input with a user id and an optional, nullable training id.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class MobileTrainingGetParticipantInputDto
    {
        public long UserId { get; set; }
        public long? TrainingId { get; set; }
    }
}
