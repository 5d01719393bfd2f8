/*
 * Common item fields: title, ids, tenant, optional topic, order, item type, requirement,
 * completion status and activity.
 */
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingItemBaseDto
    {
        public string Title { get; set; }
        public long Id { get; set; }
        public int? TenantId { get; set; }
        public long? TrainingTopicId { get; set; }
        public int Order { get; set; }
        public TrainingItemType TrainingItemType { get; set; }

        public bool IsRequisited { get; set; }
        public CompletionStatus CompletionStatus { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// Nullable yet initialised to false, so it is null only when set to null.
        /// </summary>
        public bool? IsPlayable { get; set; } = false;
    }
}
