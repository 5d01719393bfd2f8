/*
 * Fetches the current user's surveys and the full content of one survey from the service, and
 * posts a finished survey's answers back. GetSurveys and GetSurveyDetail wrap only the service
 * call in a try. Only when the reply reports success do they reshape it: the list gets display
 * strings added in place, and the detail is rebuilt into an OnSurveyDto whose questions and
 * options start unanswered. The read calls identify the user through AppSettings.USERID.
 * SendSurveyAnswers sends the answers with the assignment id and start time the caller supplies.
 */
using DordaNor.Models.Dto.SurveyDto;
using DordaNor.Models.Surveys;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.libs.EnvController
{
    public class SurveyController
    {
        /// <summary>
        /// Returns the surveys whose status matches surveysListStatus, which is sent to the service
        /// as its integer value. The method returns resultSurveys, not the service reply. So on an
        /// exception or a failed reply the caller gets the fresh object created here, and the
        /// server's own error object is not copied over.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<List<SurveyDto>>> GetSurveys(EventListStatus surveysListStatus)
        {
            var responseSurveys = new Models.Dto.IdeaResponseDto<List<SurveyDto>>();
            var resultSurveys = new Models.Dto.IdeaResponseDto<List<SurveyDto>>();

            try
            {
                responseSurveys = await EnvControllerBase.GetFromIdeaService<List<SurveyDto>>(
                   "survey/GetMySurveys", false, 1, 2,
                   new KeyValuePair<string, long>(AppSettings.USERID_Key, AppSettings.USERID),
                   new KeyValuePair<string, long>("input.Status", (int)surveysListStatus));
            }
            catch (Exception ex)
            {
                // An HTTP failure that the service call rethrows after its retries is a failed reply.
                resultSurveys.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }

            if (responseSurveys.success)
            {
                resultSurveys = new Models.Dto.IdeaResponseDto<List<SurveyDto>>
                {
                    error = null,
                    result = responseSurveys.result,
                    success = true
                };

                // The display fields are written into the same objects held in result, so the
                // returned list carries them.
                foreach (var item in responseSurveys.result)
                {
                    // Shows entries against the sum of completed and incomplete entries. For
                    // example, EntryCount 3, completed 2 and incomplete 4 gives "3/6".
                    item.EntryCountMaxCount = item.EntryCount.ToString() + "/" + (item.SurveyEntryCompletedCount + item.SurveyEntryIncompletedCount).ToString();
                    // Both the short and the long form of the period are the start and end
                    // local-time values joined by a hyphen.
                    item.SurveyShortDatesLocalized = item.StartDateLocalTime.ToLocalShortDateString() + "-" + item.EndDateLocalTime.ToLocalShortDateString();
                    item.SurveyDatesAndTimesLocalized = item.StartDateLocalTime.ToLocalLongDateString() + "-" + item.EndDateLocalTime.ToLocalLongDateString();
                }
            }

            return resultSurveys;
        }

        /// <summary>
        /// Loads one survey for the given assignment and converts it into an answerable form.
        /// surveyId and _assignmentId are kept on the result so the answers can later be sent for
        /// the same assignment.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<OnSurveyDto>> GetSurveyDetail(long surveyId, long _assignmentId)
        {
            var responseSurveys = new Models.Dto.IdeaResponseDto<OnSurveyDto>();
            var resultDetailSurvey = new Models.Dto.IdeaResponseDto<SurveyDetailDto>();

            try
            {
                resultDetailSurvey = await EnvControllerBase.GetFromIdeaService<SurveyDetailDto>(
                   "survey/GetSurvey", false, 1, 2,
                   new KeyValuePair<string, long>("input.Id", surveyId),
                   new KeyValuePair<string, long>(AppSettings.USERID_Key, AppSettings.USERID),
                   new KeyValuePair<string, long>("input.AssignedToUserId", _assignmentId));
            }
            catch (Exception ex)
            {
                // An HTTP failure that the service call rethrows after its retries is a failed reply.
                responseSurveys.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }

            // The detail is converted only when the reply succeeded; otherwise the server's error
            // is not copied, and the fresh response object is returned.
            if (resultDetailSurvey.success)
            {
                responseSurveys.result = new OnSurveyDto
                {
                    AssignmentId = _assignmentId,
                    SurveyId = surveyId,
                    InformationText = resultDetailSurvey.result.InformationText,
                    Name = resultDetailSurvey.result.Name,
                    Questions = new List<OnSurveyQuestionDto>()
                };

                // A survey without QuestionOrders still succeeds, with an empty Questions list.
                if (resultDetailSurvey.result.QuestionOrders != null)
                {
                    foreach (var item in resultDetailSurvey.result.QuestionOrders)
                    {
                        // Questions keep the order of QuestionOrders, and each starts as not yet
                        // sent.
                        var questionDto = new OnSurveyQuestionDto
                        {
                            Id = item.SurveyQuestionId,
                            QuestionType = (SurveyQuestionTypes)Enum.Parse(typeof(SurveyQuestionTypes), item.SurveyQuestion.SurveyQuestionTypeText),
                            Text = item.SurveyQuestion.Text,
                            UserAnswerSended = false,
                            Options = new List<OnSurveyQuestionOptionDto>()
                        };

                        foreach (var option in item.SurveyQuestion.SurveyQuestionOptions)
                        {
                            // Every option starts unselected with empty answer text, while IsOther
                            // is carried over from the server's option.
                            questionDto.Options.Add(new OnSurveyQuestionOptionDto
                            {
                                AnswerText = "",
                                OptionId = option.Id,
                                OptionSelected = false,
                                OptionText = option.Text,
                                IsOther = option.IsOther
                            });

                        }

                        responseSurveys.result.Questions.Add(questionDto);
                    }
                }

                // Success is set only after every question is built, so a failure inside the loops
                // never returns a successful reply.
                responseSurveys.error = null;
                responseSurveys.success = true;
            }

            return responseSurveys;
        }

        /// <summary>
        /// Posts the answers, assignment id and start time through the encrypted post and returns
        /// the reply unchanged. There is no try here, so a thrown exception reaches the caller.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<bool>> SendSurveyAnswers(List<SurveyAnswerDto> surveyAnswers, long surveyId, long assignmentId , DateTime startDate)
        {
            var responseSurvey = new Models.Dto.IdeaResponseDto<bool>();

            var postInput = new SendSurveyAnswersInputDto
            {
                answers = surveyAnswers,
                startDate = startDate,
                surveyAssignmentId = assignmentId
            };

            responseSurvey = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<bool>(
              "mobile/SURVEYSendSurveyAnswers", postInput, false, 1, 2, false);

            return responseSurvey;
        }
    }
}
