/*
 * A task's contact person, with name, surname, email and phone, held in the task's contact list.
 */
namespace DordaNor.Models.Dto.TaskDto
{
    public class TaskContactDto
    {
        public long Id { get; set; }

        public virtual string ContactName { get; set; }

        public virtual string ContactSurname { get; set; }

        public virtual string ContactEmailAddress { get; set; }

        public virtual string ContactPhone { get; set; }
    }
}
