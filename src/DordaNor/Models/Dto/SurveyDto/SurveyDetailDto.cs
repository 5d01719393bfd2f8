using System.Collections.Generic;

namespace DordaNor.Models.Dto.SurveyDto
{
    /// <summary>
    /// A survey with its questions in order, as the service returns it.
    /// </summary>
    public class SurveyDetailDto
    {
        public string Name { get; set; }
        public string InformationText { get; set; }
        public List<SurveyQuestionOrder> QuestionOrders { get; set; }
    }

    public class SurveyQuestionOrder
    {
        public long SurveyQuestionId { get; set; }
        public SurveyQuestion SurveyQuestion { get; set; }
    }

    public class SurveyQuestion
    {
        /// <summary>
        /// Name or number of an EnvConsts.SurveyQuestionTypes member.
        /// </summary>
        public string SurveyQuestionTypeText { get; set; }
        public string Text { get; set; }
        public List<SurveyQuestionOption> SurveyQuestionOptions { get; set; }
    }

    public class SurveyQuestionOption
    {
        public long Id { get; set; }
        public string Text { get; set; }
        public bool IsOther { get; set; }
    }
}
