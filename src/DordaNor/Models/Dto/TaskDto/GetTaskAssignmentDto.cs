/*
 * Nested read model for a user's task assignment. The assignment holds status, rejection reason,
 * completion data and grade, and embeds the task. The task in turn embeds its category,
 * instruction file and contacts. The task also holds the schedule with time zones, quota,
 * completion rules and a localized type label.
 */
using System;
using System.Collections.Generic;
using DordaNor.libs.EnvController;

namespace DordaNor.Models.Dto.TaskDto
{
    public class TaskAssignmentDto
    {
        public long TaskId { get; set; }
        /// <summary>
        /// Task carries its own Id beside TaskId; both are set separately and nothing here keeps
        /// them equal.
        /// </summary>
        public TaskObj Task { get; set; }
        public bool IsAutoAssign { get; set; }
        public bool InTow { get; set; }
        public EnvConsts.TaskAssignmentStatus Status { get; set; }
        public string ReasonForReject { get; set; }
        public EnvConsts.TaskAssignmentCompleteStatus CompleteStatus { get; set; }
        public bool IsWithdrawable { get; set; }
        /// <summary>
        /// Typed as Object, so its runtime type depends on what the deserializer produces; readers
        /// must check the type before casting.
        /// </summary>
        public Object Grade { get; set; }
        public EnvConsts.CompletionStatus CompletionStatus { get; set; }
        public DateTime? CompletionTime { get; set; }
        public string UserFullName { get; set; }
        public bool IsDeleted { get; set; }

        public long Id { get; set; }

    }
    public  class TaskObj
    {
        public long CategoryId { get; set; }
        public TaskCategory Category { get; set; }

        public string Purpose { get; set; }
        
        /// <summary>
        /// The nullable id and the embedded InstructionFile are independent, so either can be null
        /// without the other.
        /// </summary>
        public long? InstructionFileId { get; set; }
        public DordaNor.Models.Dto.FileDto.FileDto InstructionFile { get; set; }
        public long ProvinceId { get; set; }

        /// <summary>
        /// Object-typed like Grade, so these may hold a number, null or another form depending on
        /// the payload.
        /// </summary>
        public Object DistrictId { get; set; }
        public Object TaskParticipationDocId { get; set; }

        public EnvConsts.TaskType TaskType { get; set; }
        public EnvConsts.TaskCompletionType TaskCompletionType { get; set; }
        public bool AllowLateComplete { get; set; }
        public bool IsRequireManagerControl { get; set; }
        public bool IsControlByService { get; set; }
        public List<TaskContactDto> TaskContacts { get; set; }
        public long AvailableQuota { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public string ShortDetails { get; set; }
        public long DefaultGamificationPoint { get; set; }

        public byte[] ThumbnailPictureByte { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        /// <summary>
        /// Duration is kept twice: as a tick count (100 nanoseconds per tick) and as a
        /// DateTimeOffset. This class derives neither from the other.
        /// </summary>
        public long EventDurationTicks { get; set; }
        public DateTimeOffset EventDuration { get; set; }
        public bool IsUserRejectEnable { get; set; }
        /// <summary>
        /// Nullable, so a task may have no quota set, while AvailableQuota is always a plain
        /// number.
        /// </summary>
        public int? Quota { get; set; }
        public int? AdditionalPlacement { get; set; }
        /// <summary>
        /// Start and end each name their own time zone, so StartDate and EndDate may be read in
        /// different zones.
        /// </summary>
        public DordaNor.libs.EnvController.TimeZone.TimeZoneEnum StartTimeZone { get; set; }
        public DordaNor.libs.EnvController.TimeZone.TimeZoneEnum EndTimeZone { get; set; }
        public EnvConsts.State State { get; set; }
        public long Id { get; set; }
        public string TaskTypeLocalized { get; set; }
    }

    public class TaskCategory
    {
        public string Name { get; set; }

        public long State { get; set; }

	    public long Id { get; set; }
    }
}
