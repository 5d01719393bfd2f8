/*
 * Holds only the ExamDto of an exam assignment.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class ExamAssignmentTrainingDto
    {
        public virtual ExamDto Exam { get; set; }
    }
}
