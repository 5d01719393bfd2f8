// Stand-in for the learning platform's backend: its virtual classes, seeded from seed.json.
using System;
using System.Collections.Generic;

namespace LmsServer
{
    public partial class LmsState
    {
        public List<VirtualClass> VirtualClasses { get; set; } = new List<VirtualClass>();
    }

    /// <summary>A meeting in a virtual classroom, and who is invited to it.</summary>
    public class VirtualClass
    {
        public long Id { get; set; }
        public int TenantId { get; set; }
        public string MeetingName { get; set; }
        public string RoomAssignmentName { get; set; }
        public string RoomInformationText { get; set; }
        /// <summary>The room's code, in the invite path.</summary>
        public string RoomCode { get; set; }
        /// <summary>Written in the users' time zone (Istanbul, +03:00), which is what the app shows.</summary>
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset End { get; set; }
        public List<long> Participants { get; set; } = new List<long>();
        public List<long> Moderators { get; set; } = new List<long>();
    }
}
