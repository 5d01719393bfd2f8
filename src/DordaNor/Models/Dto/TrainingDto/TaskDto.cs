/*
 * Task definition with description, purpose, additional placement, optional province and district,
 * state, type, completion type and three behaviour flags.
 */
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class TaskDto
    {
        public virtual string Description { get; set; }

        public virtual string Purpose { get; set; }

        public virtual int AdditionalPlacement { get; set; }

        /// <summary>
        /// Province and district are nullable and set independently; nothing here requires the
        /// district to belong to the province.
        /// </summary>
        public virtual int? ProvinceId { get; set; }

        public virtual int? DistrictId { get; set; }

        public virtual State State { get; set; }

        public virtual TaskType TaskType { get; set; }

        public virtual TaskCompletionType TaskCompletionType { get; set; }
        public virtual bool IsUserRejectEnable { get; set; }
        public virtual bool IsRequireManagerControl { get; set; }
        public virtual bool IsControlByService { get; set; }

        public long Id { get; set; }
    }
}
