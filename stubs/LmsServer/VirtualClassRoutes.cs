// Stand-in for the learning platform's backend: the user's virtual classes.
using System;
using System.Linq;
using DordaNor.libs.EnvController;
using DordaNor.Models.Dto.VirtualClassDto;

namespace LmsServer
{
    public partial class Lms
    {
        void MapVirtualClass()
        {
            Encrypted<MobileVirtualClassGetVirtualClassesInputDto>("mobile/VCGetVirtualClasses", (session, input) =>
            {
                var user = UserOf(session, input.UserId);
                var now = DateTimeOffset.Now;
                return State.VirtualClasses
                    .Where(c => c.TenantId == user.TenantId && (c.Participants.Contains(user.Id) || c.Moderators.Contains(user.Id)))
                    .Where(c => input.Id == null || c.Id == input.Id)
                    .Where(c => input.EventListStatus == EnvConsts.EventListStatus.All || StatusOf(c, now) == input.EventListStatus)
                    .OrderBy(c => c.Start)
                    .Select(c => new MyVirtualClassDto
                    {
                        Id = c.Id,
                        MeetingName = c.MeetingName,
                        RoomAssignmentName = c.RoomAssignmentName,
                        RoomInformationText = c.RoomInformationText,
                        StartDateUserTime = c.Start.DateTime,
                        EndDateUserTime = c.End.DateTime,
                        RoomInviteUrl = "/VirtualClass/Join/" + c.RoomCode
                    })
                    .ToList();
            });
        }

        /// <summary>Upcoming before its start, active until its end, completed after.</summary>
        static EnvConsts.EventListStatus StatusOf(VirtualClass c, DateTimeOffset now) =>
            now < c.Start ? EnvConsts.EventListStatus.UpcomingEvents
            : now < c.End ? EnvConsts.EventListStatus.ActiveEvents
            : EnvConsts.EventListStatus.ComletedEvents;
    }
}
