/*
 * Survey shapes. The first sends answers for a survey assignment, together with the time the user
 * started. The second is a single question-answer pair. The third is a list row describing an
 * assignment with its survey, state, entry counts and prebuilt display strings.
 */
using DordaNor.libs.EnvController;
using System;
using System.Collections.Generic;

namespace DordaNor.Models.Dto.SurveyDto
{
    public class SendSurveyAnswersInputDto
    {
        public List<SurveyAnswerDto> answers { get; set; }
        
        public long surveyAssignmentId { get; set; }
        public DateTime startDate { get; set; }
    }

    public class SurveyAnswerDto
    {
        public long QuestionId { get; set; }
        /// <summary>
        /// The answer travels as a string whatever the question type, so the receiver must parse
        /// it.
        /// </summary>
        public string Answer { get; set; }
    }

    public class SurveyDto
    {
        public long Id { get; set; }
        public string SurveyAssignmentName { get; set; }
        public long SurveyId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string SurveyName { get; set; }
        public long? SurveyTypeId { get; set; }
        public string SurveyTypeString { get; set; }
        public EnvConsts.State SurveyState { get; set; }
        public int EntryCount { get; set; }
        /// <summary>
        /// Completed and incompleted counts are separate fields, and nothing here keeps their sum
        /// equal to EntryCount.
        /// </summary>
        public int SurveyEntryCompletedCount { get; set; }
        public int SurveyEntryIncompletedCount { get; set; }
        public bool CanTakeSurvey { get;  set; }
        public DateTime StartDateLocalTime { get;  set; }
        public DateTime EndDateLocalTime { get;  set; }
        public string EntryCountMaxCount { get; set; }
        public string SurveyShortDatesLocalized { get; set; }
        public string SurveyDatesAndTimesLocalized { get;  set; }
    }
}
