/*
 * Flat row for listing a user's task assignments. It holds the assignment and task ids, text
 * fields and the category name, plus status enums each paired with a localized label.
 */
namespace DordaNor.Models.Dto.TaskDto
{
    public class TaskDtoForListView
    {
        public long TaskAssignmentId { get; set; }
        public long TaskID { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public string ShortDetails { get; set; }
        public string CategoryName { get; set; }
        public string TaskTypeLocalized { get; set; }
        public bool InTow { get; set; }
        /// <summary>
        /// Each enum and its localized label are set separately; updating one without the other
        /// makes the row show conflicting status.
        /// </summary>
        public libs.EnvController.EnvConsts.TaskAssignmentCompleteStatus CompleteStatus { get; set; }
        public string CompleteStatusLocalized { get; set; }
        public libs.EnvController.EnvConsts.CompletionStatus CompletionStatus { get; set; }
        public string CompletionStatusLocalized { get; set; }
        public string TaskDatesLocalized { get; set; }

    }
}
