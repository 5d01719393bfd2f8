/*
 * A user's virtual class: room and meeting names, duration, start and end in user time, moderator
 * flag, RoomCodeEnc, file count, information text, invite URL and localized dates.
 */
using System;

namespace DordaNor.Models.Dto.VirtualClassDto
{
    public class MyVirtualClassDto
    {
        public virtual long Id { get; set; }


        public virtual string RoomAssignmentName { get; set; }


        /// <summary>
        /// Stored apart from the start and end times; nothing here computes one from the other.
        /// </summary>
        public int Duration { get; set; }


        public virtual string MeetingName { get; set; }


        public virtual DateTime StartDateUserTime { get; set; }


        public virtual DateTime EndDateUserTime { get; set; }


        public virtual bool IsUserModerator { get; set; }


        public virtual string RoomCodeEnc { get; set; }

        public virtual long RoomFilesCount { get; set; }

        public virtual string RoomInformationText { get; set; }
        public string RoomInviteUrl { get; set; }
        public string VcShortDatesLocalized { get; set; }

        public string VcDatesAndTimesLocalized { get; set; }
    }

}
