/*
 * Flat row for listing exam assignments. It holds the assignment's dates, duration, take limit and
 * scoring rules, the exam's name, type and state, the user's entry count, and prebuilt display
 * strings.
 */
using DordaNor.Models.Exams;
using System;

namespace DordaNor.Models.Dto.ExamDto
{
    public  class ExamDtoForListView
    {
        public long Id { get; set; }
        public string ExamAssignmentName { get; set; }
        public long ExamId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public float Duration { get; set; }
        public int MaxTakeCount { get; set; }
        public ExamConsts.ValidScoreType ValidSocoreType { get; set; }
        public float PassingGrade { get; set; }
        public float ExamReportTime { get; set; }
        public ExamConsts.ExamReportType ExamReportableType { get; set; }
        public string ExamName { get; set; }
        public ExamConsts.ExamType ExamType { get; set; }
        public ExamConsts.State ExamState { get; set; }
        public int EntryCount { get; set; }
        /// <summary>
        /// Local-time copies sit beside StartDate and EndDate; this class does not derive them, so
        /// whoever builds the row must set both pairs.
        /// </summary>
        public DateTime StartDateLocalTime { get;  set; }
        public DateTime EndDateLocalTime { get;  set; }
        public bool IsReportable { get;  set; }
        public string ExamTypeLocalized { get; set; }
        /// <summary>
        /// A ready-made display string; nothing here computes it from EntryCount and MaxTakeCount,
        /// so it must be refreshed when either changes.
        /// </summary>
        public string EntryCountMaxCount { get; set; }
    }
}
