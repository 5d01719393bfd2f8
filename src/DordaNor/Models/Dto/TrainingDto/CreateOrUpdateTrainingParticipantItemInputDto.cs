/*
 * Input of user, training, topic and item ids identifying one participant item.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class CreateOrUpdateTrainingParticipantItemInputDto
    {
        public long userId { get; set; }
        public long trainingId { get; set; }
        public long trainingTopicId { get; set; }
        public long trainingItemId { get; set; }
    }
}
