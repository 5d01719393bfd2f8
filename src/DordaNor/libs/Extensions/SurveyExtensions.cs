/*
 * Turns a user's choices on a survey question into an answer string. Choice questions give option
 * ids, with any free text from an "other" option added after a #other# marker. Open-ended
 * questions give the typed text. Unknown types give an empty string.
 */
using DordaNor.Models.Exams;
using DordaNor.Models.Questions;
using DordaNor.libs.EnvController;
using System;
using System.Linq;
using DordaNor.Models.Surveys;

namespace DordaNor.libs.Extensions
{
	public static class SurveyExtensions
	{
		public static string GetUserAnswerText(this OnSurveyQuestionDto question)
		{
			string returnText = "";
			switch (question.QuestionType)
			{
				case EnvConsts.SurveyQuestionTypes.MultipleChoiseOneSelection:
					OnSurveyQuestionOptionDto selectedOption = question.Options.FirstOrDefault(a => a.OptionSelected);
					if (selectedOption != null)
					{
						returnText = selectedOption.OptionId.ToString();
						if(selectedOption.IsOther)
						{
							// For example, option 12 chosen as other with the text abc gives
							// 12#other#abc.
							returnText = returnText + "#other#" + selectedOption.AnswerText;
						}
					}
					break;
				case EnvConsts.SurveyQuestionTypes.MultipleChoiseMultipleSelection:
					var selectedOptions = question.Options.Where(a => a.OptionSelected);
					if (selectedOptions != null)
					{
						returnText = string.Join(AppConstants.SurveyConstants.QuestionOptionSeperator, selectedOptions.Select(a => a.OptionId.ToString()).ToArray());
						if (selectedOptions.Where(a => a.IsOther).Count() > 0)
						{
							// All selected ids are joined first, then only the first selected
							// other option's text is added after the marker.
							returnText = returnText + "#other#" + selectedOptions.FirstOrDefault(a => a.IsOther).AnswerText;
						}
					}
					break;
				case EnvConsts.SurveyQuestionTypes.OpenEndedQuestion:
					// Reads the first option's AnswerText, so an open-ended question needs at
					// least one option or the member access throws.
					returnText += question.Options.FirstOrDefault().AnswerText;
					break;
				default:
					break;
			}

			return returnText;
		}
	}
}
