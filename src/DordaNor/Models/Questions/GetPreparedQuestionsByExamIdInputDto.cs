using DordaNor.Models.Exams;

namespace DordaNor.Models.Questions
{
    /// <summary>
    /// Request for the questions prepared for one exam.
    /// </summary>
    public class GetPreparedQuestionsByExamIdInputDto
    {
        public long ExamId { get; set; }
        public ExamConsts.ExamType ExamType { get; set; }
        public ExamConsts.ExamComplexity ExamComplexity { get; set; }
    }
}
