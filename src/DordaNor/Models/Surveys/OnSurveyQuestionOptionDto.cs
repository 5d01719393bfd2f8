namespace DordaNor.Models.Surveys
{
    /// <summary>
    /// One option of a survey question. AnswerText holds the typed text of an "other" option, or
    /// of an open-ended question in its first option.
    /// </summary>
    public class OnSurveyQuestionOptionDto
    {
        public long OptionId { get; set; }
        public string OptionText { get; set; }
        public bool OptionSelected { get; set; }
        public string AnswerText { get; set; }
        public bool IsOther { get; set; }
    }
}
