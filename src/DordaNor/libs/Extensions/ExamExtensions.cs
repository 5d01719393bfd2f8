/*
 * Builds exam answer strings and random index lists. The correct-answer builder and the
 * user-answer builder give the same shape per question type: option ids or texts joined by
 * QuestionOptionSeperator, or id_value pairs ordered by option id. Question types without a case
 * give an empty string.
 */
using DordaNor.Models.Exams;
using DordaNor.Models.Questions;
using DordaNor.libs.EnvController;
using System.Collections.Generic;
using System;
using System.Linq;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.libs.Extensions
{
	public static class ExamExtensions
	{
		/// <summary>
		/// Returns ListSize distinct integers from MinValue inclusive to MaxValue exclusive, in
		/// random order. For example, 0, 5, 5 gives a shuffle of 0 to 4.
		/// </summary>
		public static List<int> GetRandomOrderList(int MinValue, int MaxValue, int ListSize)
		{
			// If the range holds fewer values than requested, an empty list comes back, because
			// the retry loop could otherwise never finish.
			if ((MaxValue - MinValue) < ListSize)
				return new List<int>();

			Random random = new Random();
			List<int> valList = new List<int>();
			int newRandom = 0;
			while (valList.Count < ListSize)
			{
				// A duplicate draw is simply retried, so the list fills more slowly as it nears
				// the size of the range. A new Random is created on each call.
				newRandom = random.Next(MinValue, MaxValue);
				if (!valList.Contains(newRandom))
				{
					valList.Add(newRandom);
				}
			}

			return valList;
		}
		public static string GetCorrectAnswerText(this QQuestionModel question, EnvConsts.QuestionTypes questionType)
		{
			string returnText = "";

			switch (questionType)
			{
				case QuestionTypes.MultipleChoiseOneSelection:
				case QuestionTypes.AdaptiveMultipleChoiseOneSelection:
					// The result is the id of the first option marked correct, or an empty string
					// if none is marked.
					QQuestionOption selectedOption = question.QuestionOptions.FirstOrDefault(a => a.DecryptedIsCorrect);
					if (selectedOption != null)
					{
						returnText = selectedOption.Id.ToString();
					}
					break;
				case QuestionTypes.MultipleChoiseMultipleSelection:
				case QuestionTypes.AdaptiveMultipleChoiseMultipleSelection:
					var selectedOptions = question.QuestionOptions.Where(a => a.DecryptedIsCorrect);
					if (selectedOptions != null)
					{
						// The ids of the correct options are joined in list order, not sorted.
						returnText = string.Join(AppConstants.ExamConstants.QuestionOptionSeperator, selectedOptions.Select(a => a.Id.ToString()).ToArray());
					}
					break;
				case QuestionTypes.FillBlanks:
				case QuestionTypes.AdaptiveFillBlanks:
					var answers = question.QuestionOptions.Where(a => a.DecryptedIsCorrect);
					if (answers != null)
					{
						// The correct blank texts are HTML-decoded before joining, so entities
						// such as &amp; compare as plain characters.
						returnText = string.Join(AppConstants.ExamConstants.QuestionOptionSeperator, answers.Select(a => a.OptionText.HtmlDecode()).ToArray());
					}
					break;
				case QuestionTypes.Matching:
				case QuestionTypes.AdaptiveMatching:
					// Each option is paired with its own id, ordered by id. For example, options 3
					// and 1 give 1_1, the separator, then 3_3.
					returnText = string.Join(AppConstants.ExamConstants.QuestionOptionSeperator, question.QuestionOptions.OrderBy(b => b.Id).Select(a => a.Id.ToString() + "_" + a.Id.ToString()).ToArray());
					break;
				case QuestionTypes.Sorting:
				case QuestionTypes.AdaptiveSort:
					// Each option becomes id_DecryptedOrder, ordered by id. For example, id 4 at
					// position 2 gives 4_2.
					returnText = string.Join(AppConstants.ExamConstants.QuestionOptionSeperator, question.QuestionOptions.OrderBy(b => b.Id).Select(a => a.Id.ToString() + "_" + a.DecryptedOrder.ToString()).ToArray());
					break;
				default:
					break;
			}

			return returnText;
		}

		/// <summary>
		/// Reads the user's choices from the on-exam question in the same format as
		/// GetCorrectAnswerText; exceptions are thrown again to the caller.
		/// </summary>
		public static string GetUserAnswerText(this OnExamQuestionDto question)
        {
			string returnText = "";

            try
            {

                switch (question.QuestionType)
                {
                    case QuestionTypes.MultipleChoiseOneSelection:
                    case QuestionTypes.AdaptiveMultipleChoiseOneSelection:
                        OnExamQuestionOptionDto selectedOption = question.Options.FirstOrDefault(a => a.OptionSelected);
                        if (selectedOption != null)
                        {
                            returnText = selectedOption.OptionId.ToString();
                        }
                        break;
                    case QuestionTypes.MultipleChoiseMultipleSelection:
                    case QuestionTypes.AdaptiveMultipleChoiseMultipleSelection:
                        var selectedOptions = question.Options.Where(a => a.OptionSelected);
                        if (selectedOptions != null)
                        {

                            returnText = string.Join(AppConstants.ExamConstants.QuestionOptionSeperator, selectedOptions.Select(a => a.OptionId.ToString()).ToArray());
                        }
                        break;
                    case QuestionTypes.FillBlanks:
                    case QuestionTypes.AdaptiveFillBlanks:
                        // Blanks left empty are dropped instead of kept as empty slots, so later
                        // answers move forward in the joined string.
                        var answers = question.Options.Where(a => !string.IsNullOrEmpty(a.AnswerText));
                        if (answers != null)
                        {
                            returnText = string.Join(AppConstants.ExamConstants.QuestionOptionSeperator, answers.Select(a => a.AnswerText).ToArray());
                        }
                        break;
                    case QuestionTypes.Matching:
                    case QuestionTypes.AdaptiveMatching:
                        List<string> texts = new List<string>();
                        foreach (var item in question.Options.OrderBy(a => a.OptionId))
                        {
                            // An unanswered pair still appears, as id_ with nothing after the
                            // underscore, so each option keeps its place.
                            texts.Add(item.OptionId.ToString() + "_" + (!string.IsNullOrEmpty(item.AnswerText) ? item.AnswerText : ""));
                        }
                        returnText = string.Join(AppConstants.ExamConstants.QuestionOptionSeperator, texts);
                        break;
                    case QuestionTypes.Sorting:
                    case QuestionTypes.AdaptiveSort:
                        // Uses the order in which options are shown to the user, paired with the
                        // option id and sorted by id.
                        returnText = string.Join(AppConstants.ExamConstants.QuestionOptionSeperator, question.Options.OrderBy(b => b.OptionId).Select(a => a.OptionId.ToString() + "_" + a.ShowingOrder.ToString()).ToArray());
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
			return returnText;
        }
	}
}
