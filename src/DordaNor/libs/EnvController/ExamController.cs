/*
 * Handles the exam side of the app against the remote service for the user in AppSettings.USERID:
 * listing that user's exams, loading an exam's detail, and starting, answering and finishing an
 * attempt. StartExam ties the pieces together: it loads the assignment and the exam detail, gets
 * prepared questions from QuestionController, records a new entry on the service, then builds an
 * offline copy of the exam and stores it in AppSettings under a per-user cache key.
 * AddOrUpdateQuestionAnswer and FinishExam each post a single answer or entry to the service.
 */
using DordaNor.libs.Extensions;
using DordaNor.Models;
using DordaNor.Models.Dto;
using DordaNor.Models.Dto.ExamDto;
using DordaNor.Models.Exams;
using DordaNor.Models.Questions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DordaNor.libs.EnvController
{
    public class ExamController
    {

        /// <summary>
        /// Fetches the user's exams with a GET call and, on success, fills each item's
        /// EntryCountMaxCount display text; the formatting loop changes the same list objects that
        /// are returned.
        /// </summary>
        public static async Task<IdeaResponseDto<List<ExamDtoForListView>>> GetActiveExams()
        {
            var resultTaskDto = new IdeaResponseDto<List<ExamDtoForListView>>();
            var response = new IdeaResponseDto<List<ExamDtoForListView>>();
            try
            {
                response = await EnvControllerBase.GetFromIdeaService<List<ExamDtoForListView>>("exam/GetMyExams", queryParams: new { UserId = AppSettings.USERID });
            }
            catch (Exception ex)
            {
                // An HTTP failure that the service call rethrows after its retries is a failed reply.
                resultTaskDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }
            if (response.success)
            {
                resultTaskDto = new IdeaResponseDto<List<ExamDtoForListView>>
                {
                    error = null,
                    result = response.result,
                    success = true
                };
                // A success reply must carry a non-null list. For example, EntryCount 2 and
                // MaxTakeCount 5 give "2/5".
                foreach(var exam in response.result)
                {
                    exam.EntryCountMaxCount = exam.EntryCount.ToString() + "/" + exam.MaxTakeCount.ToString();
                }
            }
            return resultTaskDto;
        }
        /// <summary>
        /// Loads one exam. Unlike GetActiveExams, it returns the service reply itself, so a failed
        /// reply reaches the caller with the service's own error.
        /// </summary>
        public static async Task<IdeaResponseDto<ExamDetailDto>> GetExamDetail(long ExamId)
        {
            var response = new IdeaResponseDto<ExamDetailDto>();
            try
            {
                response = await EnvControllerBase.GetFromIdeaService<ExamDetailDto>("exam/GetExam",queryParams: new { ExamId });
            }
            catch (Exception ex)
            {
                // An HTTP failure that the service call rethrows after its retries is a failed reply.
                response.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }
            // Renumbering runs only when the exam has a non-default ExamType. It overwrites any
            // Order values from the service with list positions: three question orders become 0, 1
            // and 2.
            if (response.success && response.result.ExamType != default(ExamConsts.ExamType))
            {
         
                for (var i = 0; i < response.result.QuestionOrders.Count; i++)
                {
                    response.result.QuestionOrders[i].Order = i;
                }
            }
            return response;
        }
        /// <summary>
        /// Loads the assignment through the encrypted POST and returns the service reply unchanged.
        /// </summary>
        private static async Task<IdeaResponseDto<ExamAssignment>> GetExamAssignment(long ExamAssignmentId)
        {
            var request = new GetExamAssignmentWithStringInputDto
            {
                ExamAssignmentId = ExamAssignmentId,
                UserID = AppSettings.USERID,
                Includes = new List<string> { "Exam", "ExamAssignmentTakers", "ExamAssignmentTakers.Entries" }
            };

            var response = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<ExamAssignment>("mobile/MESGetExamAssignment", request);
            if (response.success)
            {
                var assignmentDto = new IdeaResponseDto<ExamAssignmentDto>
                {
                    error = null,
                    result = new ExamAssignmentDto{
                        Id = response.result.Id,
                        
                    },
                    success = true
                };
            }
            return response;
        }

        /// <summary>
        /// Records a new taker entry on the service; StartExam treats the result as the new entry's
        /// id and requires it to be above zero.
        /// </summary>
        private static async Task<IdeaResponseDto<long>> GetExamAssignmentTakerAddEntry(GetExamAssignmentTakerEntryInputDto inputDto)
        {
            IdeaResponseDto<long> resultTaskDto = new IdeaResponseDto<long>();
            var response = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<long>("mobile/MESExamAssignmentTakerAddEntry", inputDto);
            if (response.success)
            {
                resultTaskDto = new IdeaResponseDto<long>
                {
                    error = null,
                    result = response.result,
                    success = true
                };
            }
            return response;
        }
        /// <summary>
        /// Returns true only when a new entry has been recorded and the offline exam has been
        /// cached. The assignment and the exam are fetched one after the other, and both must
        /// succeed. Exceptions thrown while the questions are built are not caught here and reach
        /// the caller.
        /// </summary>
        public static async Task<bool> StartExam(long AssignmentId,long ExamId)
        {
            var _returnValue = false;
            var examAssignment = await GetExamAssignment(AssignmentId);
            var exam = await GetExamDetail(ExamId);
            if (exam.success && examAssignment.success)
            {
               
                // The key differs for each user, so every user has at most one cached exam.
                var cacheKEY = AppConstants.MesConstants.ExamQuestionsCacheKey + AppSettings.USERID.ToString();
               
                // The earlier cached exam is removed before anything else is tried, so a failed
                // start still leaves no cached exam under this key.
                AppSettings.REMOVE_DATA(cacheKEY);
                // The assignment's complexity is cast to ExamComplexity and passed on, so the
                // questions are prepared to match the assignment.
                var questions = await QuestionController.GetExamQuestions(exam.result.Id, exam.result.ExamType, (ExamConsts.ExamComplexity)examAssignment.result.ExamComplexity);
                // Only the first taker is used; the list must not be empty.
                var examAssignmentTaker = examAssignment.result.ExamAssignmentTakers[0];
                // A MaxTakeCount of 0 puts no limit on attempts. Otherwise, with a limit of 3, two
                // earlier entries still allow a start and three do not.
                var takeCount = examAssignmentTaker.Entries.Count;
                // Without the prepared questions no entry is added: the exam could not be taken.
                if (questions.result != null && (examAssignment.result.MaxTakeCount == 0 || takeCount < examAssignment.result.MaxTakeCount))
                {
                    // The entry starts as Incompleted with a UTC start time, a score of 0 and no
                    // answers.
                    GetExamAssignmentTakerEntryInputDto entryInput = new GetExamAssignmentTakerEntryInputDto
                    {
                        ExamState = ExamConsts.ExamState.Incompleted,
                        StartDate = DateTime.UtcNow,
                        ExamAssignmentTakerId = examAssignmentTaker.Id,
                        Score = 0,
                        Answers = new List<ExamAssignmentTakerEntryGivenAnswerDto>()
                    };
                    var takerEntryAddResponse = await ExamController.GetExamAssignmentTakerAddEntry(entryInput);
                    // From here on the entry already exists on the service, even if building the
                    // offline copy later throws.
                    if (takerEntryAddResponse.success && takerEntryAddResponse.result>0)
                    {
                        long questionId = 0;
                        // The duration is multiplied by 60 to give seconds: 45 becomes 2700. The
                        // local entry copy reuses the id and start time that were just sent.
                        var examForOffLine = new OnExamDto
                        {
                            DurationAsSecond = (examAssignment.result.Duration * 60),
                            EntryId = takerEntryAddResponse.result,
                            ExamId = ExamId,
                            Questions = new List<OnExamQuestionDto>(),
                            ExamAssignmentTakerEntry = new ExamAssignmentTakerEntry
                            {
                                ExamAssignmentTakerId = entryInput.ExamAssignmentTakerId,
                                ExamState = ExamConsts.ExamState.Incompleted, 
                                Id = takerEntryAddResponse.result,
                                StartDate = entryInput.StartDate
                            }
                        };
                        // Each prepared question needs at least one option, and its question id
                        // needs a matching entry in the exam's QuestionOrders. Without them,
                        // FirstOrDefault returns null and the next lines throw.
                        foreach(var question in questions.result)
                        {
                            // The question's id is read from its first option.
                            questionId = question.QuestionOptions.FirstOrDefault().QuestionId;
                            var questionOrder = exam.result.QuestionOrders.FirstOrDefault(a => a.QuestionId == questionId);
                            // The question type's name must exactly match a QuestionTypes member,
                            // or Enum.Parse throws.
                            EnvConsts.QuestionTypes questionType = (EnvConsts.QuestionTypes)Enum.Parse(typeof(EnvConsts.QuestionTypes), questionOrder.Question.QuestionType.Name);

                            OnExamQuestionDto examQuestionForOnline = new OnExamQuestionDto
                            {
                                Id = question.QuestionOptions.FirstOrDefault().QuestionId,
                                QuestionType = questionType,
                                Text = questionOrder.Question.Text,
                                Options = new List<OnExamQuestionOptionDto>(),
                                CorrectAnswerText = question.GetCorrectAnswerText(questionType),
                                UserAnswerSended = false
                            };
                            // The list holds one value per option and is read by position below.
                            var randomList = ExamExtensions.GetRandomOrderList(0, question.QuestionOptions.Count, question.QuestionOptions.Count);
                            var index = 1;
                            // ShowingOrder keeps the service's option order, counting from 1.
                            // MatchingOrder takes the random value at the same position: with
                            // three options, ShowingOrder is 1, 2 and 3, and MatchingOrder is
                            // randomList[0], [1] and [2].
                            foreach (var option in question.QuestionOptions)
                            {
                                examQuestionForOnline.Options.Add(new OnExamQuestionOptionDto
                                {
                                    AnswerText = "",
                                    OptionId = option.Id,
                                    OptionText = XamExtensions.HtmlDecode(option.OptionText),
                                    OptionSelected = false,
                                    ShowingOrder = index,
                                    MatchingText = option.DecryptedMatchingText,
                                    MatchingOrder = randomList[index - 1]
                                });
                                index++;
                                
                            }
                            examForOffLine.Questions.Add(examQuestionForOnline);
                        }

                        // The exam is stored only after every question has been built, so a cached
                        // exam is always complete.
                        AppSettings.ADD_DATA(cacheKEY, examForOffLine);
                        _returnValue = true;
                    }
                }
            }
            return _returnValue;
        }

        /// <summary>
        /// The isUpdate flag chooses which endpoint is called. On a failed reply the caller gets
        /// the freshly created DTO rather than the service's error.
        /// </summary>
        public static async Task<IdeaResponseDto< bool>> AddOrUpdateQuestionAnswer(ExamAssignmentTakerEntryGivenAnswerInput inputDto, bool isUpdate = false)
        {
            IdeaResponseDto<bool> resultTaskDto = new IdeaResponseDto<bool>();
            var methodName = "mobile/MESExamAssignmentTakerEntryAddAnswer";
            if (isUpdate)
            {
                methodName = "mobile/MESExamAssignmentTakerEntryUpdateAnswer";
            }
            var response = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<bool>(methodName, inputDto);
            if (response.success)
            {
                resultTaskDto = new IdeaResponseDto<bool>
                {
                    error = null,
                    result = response.result,
                    success = true
                };
            }
            return resultTaskDto;
        }

        /// <summary>
        /// Sends the entry to the update endpoint and returns the service reply unchanged.
        /// </summary>
        public static async Task<IdeaResponseDto<bool>> FinishExam(ExamAssignmentTakerEntry inputDto)
        {
            IdeaResponseDto<bool> resultTaskDto = new IdeaResponseDto<bool>();
            var response = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<bool>("mobile/MESExamAssignmentTakerUpdateEntry", inputDto);
            if (response.success)
            {
                resultTaskDto = new IdeaResponseDto<bool>
                {
                    error = null,
                    result = response.result,
                    success = true
                };
            }
            return response;
        }
    }
}
