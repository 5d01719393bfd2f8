/*
 * Container of exam enums: state, complexity, valid score type, report type, exam type, entry
 * state and option click event type.
 */
using System;

namespace DordaNor.Models.Exams{
public class ExamConsts
    {
        /// <summary>
        /// The constructor does nothing; the type's content is its nested enums.
        /// </summary>
        public ExamConsts()
        {
        }
        /// <summary>
        /// Values are explicit, so reordering members keeps their numbers; Delete, at -1, is the
        /// only negative value.
        /// </summary>
        public enum State
        {
            Passive = 0,
            Active = 1,
            Expired = 2,
            Delete = -1,
            Draft = 3,
            Waited = 4
        }


        public enum ExamComplexity
        {
            NoneShuffle = 0,
            QuestionsShuffle = 1,
            AnswersShuffle = 2,
            QuestionsAndAnswersShuffle = 3
        }


        public enum ValidScoreType
        {
            Best = 0,
            Last = 1,
            Avarage = 2,
            Custom = 3
        }


        public enum ExamReportType
        {
            NoneReport = 0,
            GivenAnswer = 1,
            GivenAnswerWithResult = 2,
            GivenAnswerWithPoint = 3,
            GivenAnswerWithPointAndResult = 4,
            GivenAndCorrectAnswer = 5,
            GivenAndCorrectAnswerWithPoint = 6
        }

        public enum ExamType
        {
            Regular = 0,
            Random = 1,
            Adaptive = 2
        }

        /// <summary>
        /// Completed is 0, so a default ExamState reads Completed.
        /// </summary>
        public enum ExamState
        {
            Completed = 0,
            Incompleted = 1
        }

        /// <summary>
        /// Starts at 1, so default(ExamQuestionOptionClickEventType), 0, matches no member.
        /// </summary>
        public enum ExamQuestionOptionClickEventType
        {
            SelectCell = 1,
            SelectAndTickCell = 2,
            Unselect = 3
        }
    }
}
