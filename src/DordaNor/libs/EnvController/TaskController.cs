/*
 * Reads the user's assigned tasks and a single task assignment from the service, and marks an
 * assignment complete. GetActiveTasks flattens each TaskAssignmentDto and its nested Task into a
 * TaskDtoForListView with localized status, type and date strings. GetTaskDetail returns the
 * assignment as received. The two CompleteTask overloads post to full tenant API URLs built from
 * AppSettings.TENANTAPIBASEURL: one sends only the assignment id as form data, the other sends an
 * explanation and files as JSON. None of these methods catches exceptions, so failures in the
 * service calls reach the caller.
 */
using DordaNor.Models.Dto.TaskDto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DordaNor.libs.EnvController
{
    public class TaskController
    {

        /// <summary>
        /// Only a successful reply is converted. On failure the fresh object from the start is
        /// returned, and the server's error is not copied over.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<List<TaskDtoForListView>>> GetActiveTasks()
        {
            var resultTaskDto = new Models.Dto.IdeaResponseDto<List<TaskDtoForListView>>();
            var responseModel = new Models.Dto.IdeaResponseDto<List<TaskAssignmentDto>>();

            responseModel = await EnvControllerBase.GetFromIdeaService<List<TaskAssignmentDto>>(
                "task/GetAssignedTasksForUser", false, 1, 2,
                new KeyValuePair<string, long>(AppSettings.USERID_Key, AppSettings.USERID));

            if (responseModel.success)
            {
                resultTaskDto = new Models.Dto.IdeaResponseDto<List<TaskDtoForListView>>
                {
                    error = null,
                    result = new List<TaskDtoForListView>(),
                    success = true
                };

                foreach (var item in responseModel.result)
                {
                    var taskDtoForListView = new TaskDtoForListView
                    {
                        TaskAssignmentId = item.Id
                    };

                    // A task without a category gets an empty category name instead of reading
                    // Name from a null reference.
                    taskDtoForListView.CategoryName = (item.Task.Category != null) ? item.Task.Category.Name : "";
                    taskDtoForListView.CompleteStatus = item.CompleteStatus;
                    // Each status is kept both as the raw value and as localized text.
                    taskDtoForListView.CompleteStatusLocalized = item.CompleteStatus.ToTaskCompleteStatusLocalized();
                    taskDtoForListView.CompletionStatus = item.CompletionStatus;
                    taskDtoForListView.CompletionStatusLocalized = item.CompletionStatus.ToStatusLocalized();
                    taskDtoForListView.Details = item.Task.Details;
                    taskDtoForListView.InTow = item.InTow;
                    taskDtoForListView.ShortDetails = item.Task.ShortDetails;
                    taskDtoForListView.TaskID = item.TaskId;
                    taskDtoForListView.TaskTypeLocalized = item.Task.TaskType.ToTaskTypeNameLocalized();
                    taskDtoForListView.Title = item.Task.Title;
                    // The period is the start and end dates in long local form, taken from the
                    // DateTime value of each and joined by a hyphen.
                    taskDtoForListView.TaskDatesLocalized = item.Task.StartDate.DateTime.ToLocalLongDateString() 
                        +"-"+ item.Task.EndDate.DateTime.ToLocalLongDateString();
                    
                    resultTaskDto.result.Add(taskDtoForListView);
                }
            }

            return resultTaskDto;
        }

        /// <summary>
        /// Sends _taskId as input.TaskId together with the user id and returns the service reply
        /// without any change.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<TaskAssignmentDto>> GetTaskDetail(long _taskId)
        {
            var responseModel = new Models.Dto.IdeaResponseDto<TaskAssignmentDto>();

            responseModel = await EnvControllerBase.GetFromIdeaService<TaskAssignmentDto>(
               "task/GetTaskAssignmentByUser", false, 1, 2,
               new KeyValuePair<string, long>(AppSettings.USERID_Key, AppSettings.USERID),
               new KeyValuePair<string, long>("input.TaskId", _taskId));

            return responseModel;
        }

        public async static Task<Models.Dto.IdeaResponseDto<bool>> CompleteTask(long TaskAssignmentId)
        {

            var resultTaskAssignment = new Models.Dto.IdeaResponseDto<bool>();

            var taskAssignmentPostInputModel = new TaskAssignmentPostInputDto();
            taskAssignmentPostInputModel.Completed = true;
            taskAssignmentPostInputModel.CreatorUserId = AppSettings.USERID;
            taskAssignmentPostInputModel.TaskAssignmentId = TaskAssignmentId;
            taskAssignmentPostInputModel.TaskCompletionType = EnvConsts.TaskCompletionType.Button;
            taskAssignmentPostInputModel.TenantId = (int)AppSettings.TENANTID;

            var resultPostModel = new Models.Dto.IdeaResponseDto<string>();

            // Asks the tenant API to complete the assignment, sending only taskAssignmentId as
            // form-urlencoded data, with a string result expected back.
            resultPostModel = await EnvControllerBase.PostToIdeaServiceWithFullUrl<CompleteTaskInputDto, string>(
               AppSettings.TENANTAPIBASEURL + "TMS/tasks/CompleteTask", new CompleteTaskInputDto { taskAssignmentId = TaskAssignmentId }, false, 1, 2, EnvConsts.PostContentType.application_xwwwformurlencoded);

            // The endpoint answers with text, so success needs both a successful reply and a
            // result reading "true" in any letter case. For example, "True" passes and "false"
            // does not. Any other outcome returns the default object created at the start.
            if (resultPostModel.success && resultPostModel.result.ToLower() == "true")
            {
                resultTaskAssignment = new Models.Dto.IdeaResponseDto<bool>
                {
                    error = null,
                    result = true,
                    success = true
                };
            }


            return resultTaskAssignment;
        }

        /// <summary>
        /// Uploads an explanation and base64-encoded files for the assignment as JSON and returns
        /// the service's integer result untouched.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<int>> CompleteTask(long TaskAssignmentId, string ExplanationText, List<Base64StringFile> base64Files)
        {
            var resultModel = new Models.Dto.IdeaResponseDto<int>();

            var _taskAssignmentPost = new TaskAssignmentPostForMobileDto
            {
                Base64Files = base64Files,
                Explanation = ExplanationText,
                TaskAssignmentId = TaskAssignmentId
            };

            resultModel = await EnvControllerBase.PostToIdeaServiceWithFullUrl<TaskAssignmentPostForMobileDto, int>(
               AppSettings.TENANTAPIBASEURL + "TMS/tasks/UploadTaskFileForMobile", _taskAssignmentPost, false, 1, 2, EnvConsts.PostContentType.application_json);

            return resultModel;
        }
    }
}
