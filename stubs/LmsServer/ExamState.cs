// Stand-in for the learning platform's backend: the exams with their questions, who is assigned to them, the takers' entries and given answers.
using System.Collections.Generic;
using DordaNor.libs.EnvController;
using DordaNor.Models.Dto.ExamDto;
using DordaNor.Models.Exams;

namespace LmsServer
{
    public partial class LmsState
    {
        public List<SeedExam> Exams { get; set; } = new List<SeedExam>();
        /// <summary>Who takes which exam, for how long and how often; each taker holds their entries (attempts).</summary>
        public List<ExamAssignment> ExamAssignments { get; set; } = new List<ExamAssignment>();
        /// <summary>The answers given in the entries, one per entry and question.</summary>
        public List<ExamAssignmentTakerEntryGivenAnswerDto> ExamAnswers { get; set; } = new List<ExamAssignmentTakerEntryGivenAnswerDto>();
    }

    public class SeedExam
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string InformationText { get; set; }
        public ExamConsts.ExamType ExamType { get; set; }
        public List<SeedQuestion> Questions { get; set; } = new List<SeedQuestion>();
    }

    public class SeedQuestion
    {
        public long Id { get; set; }
        public EnvConsts.QuestionTypes Type { get; set; }
        /// <summary>HTML; a fill-blanks question marks its blanks {1}, {2}, ...</summary>
        public string Text { get; set; }
        /// <summary>Choices; the blanks' answers in order; the left sides of matching pairs; the items to sort.</summary>
        public List<SeedOption> Options { get; set; } = new List<SeedOption>();
    }

    public class SeedOption
    {
        public long Id { get; set; }
        public string Text { get; set; }
        public bool IsCorrect { get; set; }
        /// <summary>The right side of a matching pair.</summary>
        public string MatchingText { get; set; }
        /// <summary>The right 1-based position of an item to sort.</summary>
        public int? Order { get; set; }
    }
}
