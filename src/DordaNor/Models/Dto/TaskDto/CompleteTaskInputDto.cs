/*
 * Input naming the task assignment to mark as complete.
 */
namespace DordaNor.Models.Dto.TaskDto
{
   public  class CompleteTaskInputDto
    {
        public long taskAssignmentId { get; set; }
    }
}
