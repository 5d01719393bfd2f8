using System.Collections.Generic;

namespace DordaNor.Models.Surveys
{
    /// <summary>
    /// A survey being answered: its assignment, its information text and the questions.
    /// </summary>
    public class OnSurveyDto
    {
        public long AssignmentId { get; set; }
        public long SurveyId { get; set; }
        public string Name { get; set; }
        public string InformationText { get; set; }
        public List<OnSurveyQuestionDto> Questions { get; set; }
    }
}
