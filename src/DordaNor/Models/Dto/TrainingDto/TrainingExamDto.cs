/*
 * Training's link to an exam assignment, by id and by ExamAssignmentTrainingDto object.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingExamDto
    {
        public virtual long ExamAssignmentId { get; set; }
        public virtual ExamAssignmentTrainingDto ExamAssignment { get; set; }
        public long Id { get; set; }
    }
}
