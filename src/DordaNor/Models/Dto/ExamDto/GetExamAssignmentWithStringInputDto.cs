/*
 * Requests an exam assignment for a user, naming the related data to include as strings.
 */
using System.Collections.Generic;

namespace DordaNor.Models.Dto.ExamDto
{
    public class GetExamAssignmentWithStringInputDto
    {
        public long ExamAssignmentId { get; set; }
        public long UserID { get; set; }
        public List<string> Includes { get; set; }
    }

}
