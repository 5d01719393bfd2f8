/*
 * Input of a user id, an event list status and an optional id.
 */
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Dto.VirtualClassDto
{
    public class MobileVirtualClassGetVirtualClassesInputDto
    {
        public long UserId { get; set; }
        public EventListStatus EventListStatus { get; set; }
        public long? Id { get; set; }
    }
}
