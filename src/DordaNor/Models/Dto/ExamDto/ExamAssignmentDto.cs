/*
 * Carries only the identifier of an exam assignment.
 */
using DordaNor.Models.Exams;

namespace DordaNor.Models.Dto.ExamDto
{
    public class ExamAssignmentDto
    {
        public long Id { get; set; }
    }
}
