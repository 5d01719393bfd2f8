/*
 * Two shapes for one answer given to a question within an exam entry: a DTO with overridable
 * members, and an input that also carries a tenant id.
 */
using DordaNor.Models.Exams;

namespace DordaNor.Models.Dto.ExamDto
{
    public class ExamAssignmentTakerEntryGivenAnswerDto
    {
        public long Id { get; set; }
        public virtual long ExamAssignmentTakerEntryId { get; set; }
        public virtual long QuestionId { get; set; }
        public virtual string Answer { get; set; }
        public virtual bool IsCorrect { get; set; }
        public virtual bool IsEmpty { get; set; }
    }

    public class ExamAssignmentTakerEntryGivenAnswerInput
    {
        public long Id { get; set; }
        public long ExamAssignmentTakerEntryId { get; set; }
        public long QuestionId { get; set; }
        public string Answer { get; set; }
        public bool IsCorrect { get; set; }
        public bool IsEmpty { get; set; }
        /// <summary>
        /// A plain long, unlike the nullable int TenantId in FileDto and
        /// TaskAssignmentPostInputDto, so copying between them needs a cast and a null check.
        /// </summary>
        public long TenantId { get; set; }
    }
}
