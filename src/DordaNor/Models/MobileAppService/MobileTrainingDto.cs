using System.Collections.Generic;

namespace DordaNor.Models.MobileAppService
{
    /// <summary>
    /// A training as the mobile service returns it for a participant, with its topics and items.
    /// </summary>
    public class MobileTrainingDto
    {
        public long TrainingId { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// HTML text.
        /// </summary>
        public string Description { get; set; }
        public string CategoryName { get; set; }
        public string StartDateLocalizedDateAndTime { get; set; }
        /// <summary>
        /// 0 to 100.
        /// </summary>
        public double CompletionPercentage { get; set; }
        public bool HasParticipantDocuments { get; set; }
        public int TotalItemCount { get; set; }
        public List<MobileTrainingTopicDto> Topics { get; set; }
    }

    /// <summary>
    /// A topic of a training with its items.
    /// </summary>
    public class MobileTrainingTopicDto
    {
        public long TopicId { get; set; }
        public List<MobileTrainingItemDto> TrainingItems { get; set; }
    }
}
