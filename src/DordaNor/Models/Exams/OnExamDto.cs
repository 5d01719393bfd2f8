/*
 * Exam id, entry id, duration in seconds, questions and the taker entry for one exam sitting.
 */
using System.Collections.Generic;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Exams
{
    public class OnExamDto
    {
        public long ExamId { get; set; }
        public long EntryId { get; set; }
        public long DurationAsSecond { get; set; }
        public List<OnExamQuestionDto> Questions { get; set; }
        public ExamAssignmentTakerEntry ExamAssignmentTakerEntry { get; set; }
    }
}
