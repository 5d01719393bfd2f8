// Stand-in for the learning platform's backend: exams (the user's assignments, the exam, its prepared questions, entries, answers and scores).
using System;
using System.Collections.Generic;
using System.Linq;
using DordaNor.libs;
using DordaNor.libs.EnvController;
using DordaNor.libs.Helper;
using DordaNor.Models.Dto.ExamDto;
using DordaNor.Models.Exams;
using DordaNor.Models.Questions;
using Newtonsoft.Json;

namespace LmsServer
{
    public partial class Lms
    {
        void MapExam()
        {
            Get("exam/GetMyExams", (session, query) => TakersOf(session)
                .Select(x => new ExamDtoForListView
                {
                    Id = x.assignment.Id,
                    ExamAssignmentName = x.assignment.ExamAssignmentName,
                    ExamId = x.assignment.ExamId,
                    StartDateLocalTime = x.assignment.StartDate.LocalDateTime,
                    EndDateLocalTime = x.assignment.EndDate.LocalDateTime,
                    MaxTakeCount = (int)x.assignment.MaxTakeCount,
                    ExamName = ExamOf(x.assignment.ExamId).Name,
                    EntryCount = x.taker.Entries.Count
                }).ToList());

            Get("exam/GetExam", (session, query) =>
            {
                var exam = ExamOf(long.Parse(query["ExamId"]));
                return new ExamDetailDto
                {
                    Id = exam.Id,
                    Name = exam.Name,
                    ExamType = exam.ExamType,
                    InformationText = exam.InformationText,
                    QuestionOrders = exam.Questions.Select(q => new QuestionOrder
                    {
                        QuestionId = q.Id,
                        Question = new Question { Text = q.Text, QuestionType = new QuestionType { Name = q.Type.ToString() } }
                    }).ToList()
                };
            });

            // The assignment with the user's own taker and entries only.
            Encrypted<GetExamAssignmentWithStringInputDto>("mobile/MESGetExamAssignment", (session, input) =>
            {
                var assignment = State.ExamAssignments.FirstOrDefault(a => a.Id == input.ExamAssignmentId && a.TenantId == session.Tenant.Id)
                    ?? throw new LmsError("There is no exam assignment " + input.ExamAssignmentId);
                var copy = JsonConvert.DeserializeObject<ExamAssignment>(JsonConvert.SerializeObject(assignment));
                copy.ExamAssignmentTakers = copy.ExamAssignmentTakers.Where(t => t.UserId == session.User.Id).ToList();
                if (copy.ExamAssignmentTakers.Count == 0)
                    throw new LmsError("You are not assigned to this exam.");
                return copy;
            });

            // The answer key travels encrypted with PassPhrase; items to sort always come shuffled, the rest as the complexity asks.
            Encrypted<GetPreparedQuestionsByExamIdInputDto>("mobile/QUESTIONGetPreparedQuestionsByExamId", (session, input) =>
            {
                var shuffleQuestions = input.ExamComplexity == ExamConsts.ExamComplexity.QuestionsShuffle || input.ExamComplexity == ExamConsts.ExamComplexity.QuestionsAndAnswersShuffle;
                var shuffleAnswers = input.ExamComplexity == ExamConsts.ExamComplexity.AnswersShuffle || input.ExamComplexity == ExamConsts.ExamComplexity.QuestionsAndAnswersShuffle;
                var questions = ExamOf(input.ExamId).Questions;
                return (shuffleQuestions ? Shuffled(questions) : questions).Select(q => new QQuestionModel
                {
                    QuestionOptions = (q.Type == EnvConsts.QuestionTypes.Sorting ? Shuffled(q.Options, o => o.Order)
                        : shuffleAnswers ? Shuffled(q.Options) : q.Options).Select(o => new QQuestionOption
                    {
                        Id = o.Id,
                        QuestionId = q.Id,
                        OptionText = o.Text,
                        EncryptedIsCorrect = Cryptography.Encrypt(o.IsCorrect ? "true" : "false", AppConstants.PassPhrase),
                        EncryptedMatchingText = o.MatchingText == null ? null : Cryptography.Encrypt(o.MatchingText, AppConstants.PassPhrase),
                        EncryptedOrder = o.Order == null ? null : Cryptography.Encrypt(o.Order.ToString(), AppConstants.PassPhrase)
                    }).ToList()
                }).ToList();
            });

            Encrypted<GetExamAssignmentTakerEntryInputDto>("mobile/MESExamAssignmentTakerAddEntry", (session, input) =>
            {
                var (assignment, taker) = TakerOf(session, input.ExamAssignmentTakerId);
                if (assignment.MaxTakeCount > 0 && taker.Entries.Count >= assignment.MaxTakeCount)
                    throw new LmsError("You have no attempts left for this exam.");
                // The id is the largest entry id over all assignments plus one, or 1 when there is
                // none, and the entry is only added to the in-memory State, not to a database.
                var entry = new ExamAssignmentTakerEntry
                {
                    Id = State.ExamAssignments.SelectMany(a => a.ExamAssignmentTakers).SelectMany(t => t.Entries).Select(e => e.Id).DefaultIfEmpty().Max() + 1,
                    ExamAssignmentTakerId = taker.Id,
                    StartDate = input.StartDate,
                    ExamState = input.ExamState,
                    Score = input.Score
                };
                taker.Entries.Add(entry);
                Console.WriteLine("LmsServer: exam entry added " + JsonConvert.SerializeObject(entry));
                return entry.Id;
            });

            Encrypted<ExamAssignmentTakerEntryGivenAnswerInput>("mobile/MESExamAssignmentTakerEntryAddAnswer", (session, input) =>
            {
                EntryOf(session, input.ExamAssignmentTakerEntryId);
                if (AnswerOf(input) != null)
                    throw new LmsError("This question is already answered in this entry.");
                // The same largest-plus-one numbering over every answer in State, starting at 1
                // when there are none.
                var answer = new ExamAssignmentTakerEntryGivenAnswerDto { Id = State.ExamAnswers.Select(a => a.Id).DefaultIfEmpty().Max() + 1, ExamAssignmentTakerEntryId = input.ExamAssignmentTakerEntryId, QuestionId = input.QuestionId };
                State.ExamAnswers.Add(answer);
                return SetAnswer(answer, input);
            });

            // The client always sends Id 0: the answer is the one of the entry and question.
            Encrypted<ExamAssignmentTakerEntryGivenAnswerInput>("mobile/MESExamAssignmentTakerEntryUpdateAnswer", (session, input) =>
            {
                EntryOf(session, input.ExamAssignmentTakerEntryId);
                return SetAnswer(AnswerOf(input) ?? throw new LmsError("This question has no answer in this entry yet."), input);
            });

            Encrypted<ExamAssignmentTakerEntry>("mobile/MESExamAssignmentTakerUpdateEntry", (session, input) =>
            {
                var entry = EntryOf(session, input.Id);
                entry.FinishDate = input.FinishDate;
                entry.ExamState = input.ExamState;
                entry.Score = input.Score;
                Console.WriteLine("LmsServer: exam entry updated " + JsonConvert.SerializeObject(entry));
                return true;
            });
        }

        /// <summary>What an exam assignment makes of the user's training item: passed when their best finished entry reaches the passing grade; null before any.</summary>
        EnvConsts.CompletionStatus? ExamStatusOf(long userId, long assignmentId)
        {
            var assignment = State.ExamAssignments.FirstOrDefault(a => a.Id == assignmentId);
            var scores = assignment?.ExamAssignmentTakers.Where(t => t.UserId == userId).SelectMany(t => t.Entries).Where(e => e.ExamState == ExamConsts.ExamState.Completed).Select(e => e.Score ?? 0).ToList();
            if (scores == null || scores.Count == 0)
                return null;
            return scores.Max() >= assignment.PassingGrade ? EnvConsts.CompletionStatus.Passed : EnvConsts.CompletionStatus.Failed;
        }

        SeedExam ExamOf(long examId) => State.Exams.FirstOrDefault(e => e.Id == examId) ?? throw new LmsError("There is no exam " + examId);

        /// <summary>The session user's taker with that id and its assignment.</summary>
        (ExamAssignment assignment, ExamAssignmentTaker taker) TakerOf(Session session, long takerId)
        {
            var found = TakersOf(session).FirstOrDefault(x => x.taker.Id == takerId);
            return found.taker != null ? found : throw new LmsError("There is no exam taker " + takerId);
        }

        /// <summary>The session user's takers in the assignments of their tenant.</summary>
        IEnumerable<(ExamAssignment assignment, ExamAssignmentTaker taker)> TakersOf(Session session) =>
            State.ExamAssignments.Where(a => a.TenantId == session.Tenant.Id).SelectMany(a => a.ExamAssignmentTakers.Where(t => t.UserId == session.User.Id).Select(t => (a, t)));

        ExamAssignmentTakerEntry EntryOf(Session session, long entryId) =>
            TakersOf(session).SelectMany(x => x.taker.Entries).FirstOrDefault(e => e.Id == entryId) ?? throw new LmsError("There is no exam entry " + entryId);

        ExamAssignmentTakerEntryGivenAnswerDto AnswerOf(ExamAssignmentTakerEntryGivenAnswerInput input) =>
            State.ExamAnswers.FirstOrDefault(a => a.ExamAssignmentTakerEntryId == input.ExamAssignmentTakerEntryId && a.QuestionId == input.QuestionId);

        static bool SetAnswer(ExamAssignmentTakerEntryGivenAnswerDto answer, ExamAssignmentTakerEntryGivenAnswerInput input)
        {
            answer.Answer = input.Answer;
            answer.IsCorrect = input.IsCorrect;
            answer.IsEmpty = input.IsEmpty;
            Console.WriteLine("LmsServer: exam answer " + JsonConvert.SerializeObject(answer));
            return true;
        }

        /// <summary>The items in a random order; with a key, never in the order of the key (the right order).</summary>
        static List<T> Shuffled<T>(List<T> items, Func<T, int?> key = null)
        {
            List<T> shuffled;
            do
                shuffled = items.OrderBy(i => Random.Shared.Next()).ToList();
            while (key != null && items.Count > 1 && shuffled.Select(key).SequenceEqual(items.Select(key).OrderBy(k => k)));
            return shuffled;
        }
    }
}
