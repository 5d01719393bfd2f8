using System.Collections.Generic;
using DordaNor.libs.Extensions;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Surveys
{
    /// <summary>
    /// One survey question with the user's answer.
    /// </summary>
    public class OnSurveyQuestionDto
    {
        public long Id { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Worked out on every read from the options, in the form the service expects.
        /// </summary>
        public string UserAnswerText { get { return this.GetUserAnswerText(); } }
        public bool UserAnswerSended { get; set; }

        public SurveyQuestionTypes QuestionType { get; set; }

        public List<OnSurveyQuestionOptionDto> Options { get; set; }
    }
}
