// Stand-in for the learning platform's backend: its tasks and the users' task assignments.
using System.Collections.Generic;
using DordaNor.Models.Dto.TaskDto;

namespace LmsServer
{
    public partial class LmsState
    {
        /// <summary>The tasks, as the client reads them.</summary>
        public List<TaskObj> Tasks { get; set; } = new List<TaskObj>();
        public List<TaskUserAssignment> TaskAssignments { get; set; } = new List<TaskUserAssignment>();
    }

    /// <summary>A task assigned to a user (the client's shape), with what the user sent to complete it.</summary>
    public class TaskUserAssignment : TaskAssignmentDto
    {
        public long UserId { get; set; }
        public string Explanation { get; set; }
        public List<Base64StringFile> Files { get; set; } = new List<Base64StringFile>();
    }
}
