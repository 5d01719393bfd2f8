/*
 * Fetches an exam's prepared questions from the service by exam id, exam type and complexity, then
 * decrypts option fields in place with the app pass phrase before returning the reply. Callers
 * such as StartExam read the decrypted fields and never the encrypted ones.
 */
using DordaNor.Models.Dto;
using DordaNor.Models.Questions;
using DordaNor.libs.Extensions;
using System.Collections.Generic;
using System.Threading.Tasks;
using static DordaNor.Models.Exams.ExamConsts;
using System;
using Xamarin.Forms;
using DordaNor.libs.Helper;

namespace DordaNor.libs.EnvController
{
    public class  QuestionController
    {
        public static async Task<IdeaResponseDto<List<QQuestionModel>>> GetExamQuestions(long ExamId, ExamType examType,ExamComplexity examComplexity = ExamComplexity.NoneShuffle)
        {
            var requestDto = new GetPreparedQuestionsByExamIdInputDto
            {
                ExamId = ExamId,
                ExamType = examType,
                ExamComplexity = examComplexity
            };
            // Complexity defaults to NoneShuffle when the caller leaves it out.
            var response = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<List<QQuestionModel>>("mobile/QUESTIONGetPreparedQuestionsByExamId",requestDto);

            if (response.success)
            {
                foreach (var question in response.result)
                {
                    foreach (var option in question.QuestionOptions)
                    {
                        // The comparison ignores case: "True" and "TRUE" give true, and any other
                        // decrypted text gives false.
                        option.DecryptedIsCorrect = Cryptography.Decrypt(option.EncryptedIsCorrect, AppConstants.PassPhrase).ToLower() == "true";
                        // The matching text and order are decrypted only when they are present;
                        // otherwise the decrypted fields keep their defaults.
                        if (!string.IsNullOrEmpty(option.EncryptedMatchingText))
                        {
                            option.DecryptedMatchingText = Cryptography.Decrypt(option.EncryptedMatchingText, AppConstants.PassPhrase);
                        }
                        if (!string.IsNullOrEmpty(option.EncryptedOrder))
                        {
                            // The decrypted order must be integer text, or Convert.ToInt32 throws
                            // a FormatException that is not caught here.
                            option.DecryptedOrder = Convert.ToInt32(Cryptography.Decrypt(option.EncryptedOrder, AppConstants.PassPhrase));
                        }
                    }
                }
            }
            return response;
        }
    }
}
