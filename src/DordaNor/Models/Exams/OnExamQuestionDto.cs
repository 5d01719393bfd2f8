/*
 * One question shown in an exam: text, correct answer, user answer flags, type and options.
 */
using System.Collections.Generic;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Models.Exams
{
    public class OnExamQuestionDto
    {
        public long Id { get; set; }
        public string Text { get; set; }
        public string CorrectAnswerText { get; set; }
        /// <summary>
        /// Read-only; each read calls GetUserAnswerText on this question, so it cannot be set and
        /// reflects the question's state at read time.
        /// </summary>
        public string UserAnswerText { get { return this.GetUserAnswerText(); } }
        public bool UserAnswerIsCorrect { get; set; }
        public bool UserAnswerSended { get; set; }

        public QuestionTypes QuestionType { get; set; }

        public List<OnExamQuestionOptionDto> Options { get; set; }

    }
}
