// Stand-in for the learning platform's backend: the user's surveys by status, a survey's questions, and the answers sent.
using System;
using System.Collections.Generic;
using System.Linq;
using DordaNor.libs;
using DordaNor.libs.EnvController;
using DordaNor.Models.Dto.SurveyDto;

namespace LmsServer
{
    public partial class Lms
    {
        void MapSurvey()
        {
            Get("survey/GetMySurveys", (session, query) =>
            {
                var user = UserOf(session, long.Parse(query[AppSettings.USERID_Key]));
                var status = (EnvConsts.EventListStatus)int.Parse(query["input.Status"]);
                return State.SurveyAssignments
                    .Where(a => a.UserIds.Contains(user.Id) && SurveyOf(session, a.SurveyId) != null)
                    .Where(a => status == EnvConsts.EventListStatus.All || SurveyStatus(a, user.Id) == status)
                    .Select(a =>
                    {
                        var survey = SurveyOf(session, a.SurveyId);
                        var entries = State.SurveyEntries.Count(e => e.SurveyAssignmentId == a.Id && e.UserId == user.Id);
                        return new SurveyDto
                        {
                            Id = a.Id,
                            SurveyAssignmentName = a.Name,
                            SurveyId = survey.Id,
                            SurveyName = survey.Name,
                            // every entry this server takes is a sent (completed) one
                            EntryCount = entries,
                            SurveyEntryCompletedCount = entries,
                            // the server and its users share one time zone
                            StartDateLocalTime = a.StartDate,
                            EndDateLocalTime = a.EndDate
                        };
                    }).ToList();
            });

            Get("survey/GetSurvey", (session, query) =>
            {
                var survey = SurveyOf(session, long.Parse(query["input.Id"])) ?? throw new LmsError("There is no survey with id " + query["input.Id"]);
                return new SurveyDetailDto { Name = survey.Name, InformationText = survey.InformationText, QuestionOrders = survey.QuestionOrders };
            });

            Encrypted<SendSurveyAnswersInputDto>("mobile/SURVEYSendSurveyAnswers", (session, input) =>
            {
                var assignment = State.SurveyAssignments.FirstOrDefault(a => a.Id == input.surveyAssignmentId && a.UserIds.Contains(session.User.Id))
                    ?? throw new LmsError("The survey is not assigned to you.", "There is no survey assignment " + input.surveyAssignmentId + " for user " + session.User.Id);
                var survey = SurveyOf(session, assignment.SurveyId) ?? throw new LmsError("There is no survey with id " + assignment.SurveyId);
                var answers = input.answers ?? new List<SurveyAnswerDto>();
                var unknown = answers.FirstOrDefault(x => !survey.QuestionOrders.Any(q => q.SurveyQuestionId == x.QuestionId));
                if (unknown != null)
                    throw new LmsError("The survey has no question " + unknown.QuestionId);
                State.SurveyEntries.Add(new SurveyEntry { SurveyAssignmentId = assignment.Id, UserId = session.User.Id, Answers = answers });
                Console.WriteLine($"LmsServer: survey assignment {assignment.Id} answered by user {session.User.Id}: " + string.Join("; ", answers.Select(x => x.QuestionId + "=\"" + x.Answer + "\"")));
                return true;
            });
        }

        SeedSurvey SurveyOf(Session session, long surveyId) => State.Surveys.FirstOrDefault(s => s.Id == surveyId && s.TenantId == session.Tenant.Id);

        /// <summary>Whether the user has sent answers for the survey assignment (a training's survey item is then completed).</summary>
        bool SurveyAnswered(long assignmentId, long userId) => State.SurveyEntries.Any(e => e.SurveyAssignmentId == assignmentId && e.UserId == userId);

        /// <summary>Completed once the user has sent answers or the assignment has ended; upcoming before its start; active between.</summary>
        EnvConsts.EventListStatus SurveyStatus(SurveyAssignment assignment, long userId)
        {
            if (DateTime.Now > assignment.EndDate || SurveyAnswered(assignment.Id, userId))
                return EnvConsts.EventListStatus.ComletedEvents;
            return DateTime.Now < assignment.StartDate ? EnvConsts.EventListStatus.UpcomingEvents : EnvConsts.EventListStatus.ActiveEvents;
        }
    }
}
