/*
 * Exam assignment record combining assignment settings, the exam's own fields, its takers and
 * event fields such as title, dates, duration and gamification point.
 */
using System;
using System.Collections.Generic;

namespace  DordaNor.Models.Exams{
public class ExamAssignment
    {
        public string ExamAssignmentName { get; set; }
        public System.Int64 ExamId { get; set; }
        public System.Int64 Duration { get; set; }
        public System.Int64 MaxTakeCount { get; set; }
        /// <summary>
        /// Settings here are raw Int64 values, not ExamConsts enums, so any number is accepted; the
        /// Object-typed fields beside them can hold any value.
        /// </summary>
        public System.Int64 ValidSocoreType { get; set; }
        public System.Object ValidSocoreTypeString { get; set; }
        public System.Int64 PassingGrade { get; set; }
        public System.Object ScoreIsPoint { get; set; }
        public System.Int64 ExamReportTime { get; set; }
        public System.Int64 ExamReportableType { get; set; }
        public System.Object ExamReportableTypeString { get; set; }
        public System.Int64 ExamComplexity { get; set; }
        public System.Object ExamComplexityString { get; set; }
        public System.String ExamName { get; set; }
        public System.Int64 ExamType { get; set; }
        public System.Object ExamTypeString { get; set; }
        public System.String ExamInformationText { get; set; }
        public System.DateTimeOffset ExamExpireDate { get; set; }
        public System.Int64 ExamState { get; set; }
        public System.Object ExamStateString { get; set; }
        /// <summary>
        /// Independent of ExamAssignmentTakersCount, so the list and the count can disagree, and
        /// the list is null on a new instance.
        /// </summary>
        public List<ExamAssignmentTaker> ExamAssignmentTakers { get; set; }
        public System.Object ExamAssignmentTakerGroups { get; set; }
        public System.Int64 ExamAssignmentTakersCount { get; set; }
        /// <summary>
        /// DateTimeOffset values, which keep their offset; these local-time fields sit apart from
        /// StartDate and EndDate.
        /// </summary>
        public System.DateTimeOffset StartDateLocalTime { get; set; }
        public System.DateTimeOffset EndDateLocalTime { get; set; }
        /// <summary>
        /// Non-nullable here, so a new instance reads 0.
        /// </summary>
        public System.Int64 TenantId { get; set; }
        public System.Object CreatorUser { get; set; }
        public System.Object OrganizationUnitId { get; set; }
        public System.Object OrganizationUnit { get; set; }
        public System.Int64 EventCategoryId { get; set; }
        public System.Object EventCategory { get; set; }
        public System.String Title { get; set; }
        public System.String Details { get; set; }
        public System.String ShortDetails { get; set; }
        public System.Int64 DefaultGamificationPoint { get; set; }
        public System.String ThumbnailPictureByte { get; set; }
        public System.DateTimeOffset StartDate { get; set; }
        public System.DateTimeOffset EndDate { get; set; }
        /// <summary>
        /// Held as a tick count beside EventDuration, which is a DateTimeOffset; nothing here
        /// converts one into the other.
        /// </summary>
        public System.Int64 EventDurationTicks { get; set; }
        public System.DateTimeOffset EventDuration { get; set; }
        /// <summary>
        /// Nullable, so null means unset rather than false.
        /// </summary>
        public bool? IsUserRejectEnable { get; set; }
        public System.Object Quota { get; set; }
        public System.Object AdditionalPlacement { get; set; }
        public System.Int64 Id { get; set; }
    }
}
