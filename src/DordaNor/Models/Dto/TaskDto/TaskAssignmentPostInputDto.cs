/*
 * A post made against a task assignment, carrying tenant, creator, creation time, explanation,
 * viewed flag and completion type.
 */
using DordaNor.Models.Dto.FileDto;
using DordaNor.libs.EnvController;

namespace DordaNor.Models.Dto.TaskDto
{
    public class TaskAssignmentPostInputDto
    {
        public virtual int? TenantId { get; set; }
        public long? CreatorUserId { get; set; }
        public System.DateTime CreationTime { get; set; }
        public virtual long TaskAssignmentId { get; set; }
        public virtual string Explanation { get; set; }
        public virtual bool IsViewed { get; set; }
        /// <summary>
        /// Nullable, so a post can leave completion undecided instead of true or false.
        /// </summary>
        public virtual bool? Completed { get; set; }
        public virtual EnvConsts.TaskCompletionType TaskCompletionType { get; set; }
    }
}
