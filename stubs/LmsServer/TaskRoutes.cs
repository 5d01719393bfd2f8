// Stand-in for the learning platform's backend: the users' tasks, completed by a button or with a note and photos.
using System;
using System.IO;
using System.Linq;
using DordaNor.libs.EnvController;
using DordaNor.Models.Dto.TaskDto;
using Newtonsoft.Json;

namespace LmsServer
{
    public partial class Lms
    {
        void MapTask()
        {
            // The user's tasks still to be done.
            Get("task/GetAssignedTasksForUser", (session, query) =>
            {
                var user = UserOf(session, long.Parse(query["input.UserId"]));
                return State.TaskAssignments
                    .Where(a => a.UserId == user.Id && a.CompletionStatus != EnvConsts.CompletionStatus.Completed && TaskOf(a).State == EnvConsts.State.Active)
                    .Select(TaskAssignmentOf).ToList();
            });

            Get("task/GetTaskAssignmentByUser", (session, query) =>
            {
                var user = UserOf(session, long.Parse(query["input.UserId"]));
                var taskId = long.Parse(query["input.TaskId"]);
                var assignment = State.TaskAssignments.FirstOrDefault(a => a.UserId == user.Id && a.TaskId == taskId)
                    ?? throw new LmsError("The task is not assigned to you.", $"User {user.Id} has no assignment of task {taskId}");
                return TaskAssignmentOf(assignment);
            });

            // The platform's MVC actions: the button's completion answers "true", the upload 1.
            Post("TMS/tasks/CompleteTask", (session, request) =>
            {
                var assignment = AssignmentOf(session, long.Parse(request.Form["taskAssignmentId"]));
                if (assignment == null)
                    return "false";
                Complete(assignment);
                Console.WriteLine($"LmsServer: task assignment {assignment.Id} (task {assignment.TaskId}) completed by {session.User.UserName}");
                return "true";
            });

            Post("TMS/tasks/UploadTaskFileForMobile", (session, request) =>
            {
                var input = JsonConvert.DeserializeObject<TaskAssignmentPostForMobileDto>(new StreamReader(request.Body).ReadToEndAsync().GetAwaiter().GetResult());
                var assignment = AssignmentOf(session, input.TaskAssignmentId);
                if (assignment == null)
                    return 0;
                assignment.Explanation = input.Explanation;
                assignment.Files.AddRange(input.Base64Files ?? Enumerable.Empty<Base64StringFile>());
                Complete(assignment);
                Console.WriteLine($"LmsServer: task assignment {assignment.Id} (task {assignment.TaskId}) completed by {session.User.UserName}: note \"{assignment.Explanation}\", photos "
                    + string.Join(", ", assignment.Files.Select(f => $"{f.FileNameWithoutExtension}{f.FileExtension} ({Convert.FromBase64String(f.Base64String).Length} bytes)")));
                return 1;
            });
        }

        /// <summary>Whether the user has completed the task (a training's task item is done with it).</summary>
        bool IsTaskCompleted(long userId, long taskId) =>
            State.TaskAssignments.Any(a => a.UserId == userId && a.TaskId == taskId && a.CompletionStatus == EnvConsts.CompletionStatus.Completed);

        TaskObj TaskOf(TaskUserAssignment assignment) => State.Tasks.First(t => t.Id == assignment.TaskId);

        /// <summary>The session user's assignment with that id, or null.</summary>
        TaskUserAssignment AssignmentOf(Session session, long id) => State.TaskAssignments.FirstOrDefault(a => a.Id == id && a.UserId == session.User.Id);

        void Complete(TaskUserAssignment assignment)
        {
            assignment.CompletionStatus = EnvConsts.CompletionStatus.Completed;
            assignment.CompleteStatus = TaskOf(assignment).IsRequireManagerControl ? EnvConsts.TaskAssignmentCompleteStatus.Waiting : EnvConsts.TaskAssignmentCompleteStatus.Approved;
            assignment.CompletionTime = DateTime.Now;
        }

        TaskAssignmentDto TaskAssignmentOf(TaskUserAssignment assignment) => new TaskAssignmentDto
        {
            Id = assignment.Id,
            TaskId = assignment.TaskId,
            Task = TaskOf(assignment),
            CompleteStatus = assignment.CompleteStatus,
            CompletionStatus = assignment.CompletionStatus
        };
    }
}
