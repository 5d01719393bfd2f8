/*
 * A task within training: the task id and the embedded task.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingTaskDto
    {
        public long TaskId { get; set; }
        public TaskDto Task { get; set; }

        public long Id { get; set; }
    }
}
