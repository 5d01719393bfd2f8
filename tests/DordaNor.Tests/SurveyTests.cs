/*
 * Runs the survey screens through MainActivity against the in-process server, then reads what the
 * server stored. OpenActiveSurvey signs in, opens the survey list, then the named survey, and
 * starts it. SentAnswers turns the stored entry of assignment 1 and user 42 into a map from
 * question id to answer text. The list test calls SurveyController directly for each status.
 * SurveyAnswerTextTests checks the answer encoding without a server.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DordaNor.libs.EnvController;
using DordaNor.Models.Dto.SurveyDto;
using DordaNor.Models.Surveys;
using LmsServer;
using StandIn;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>Job L15 from the start: MainActivity on the stand-in phone, the learning platform's replacement in-process.</summary>
    public class SurveyTests : LmsBackend
    {
        void OpenActiveSurvey(string name = "Eğitim Değerlendirme Anketi")
        {
            SignIn();
            Screen.Tap("Anketlerim");
            Screen.Tap(name);
            Screen.Tap("Başla");
        }

        /// <summary>
        /// Single throws when the server holds no entry, or more than one, for this assignment and
        /// user.
        /// </summary>
        Dictionary<long, string> SentAnswers() =>
            Server.State.SurveyEntries.Single(e => e.SurveyAssignmentId == 1 && e.UserId == 42).Answers.ToDictionary(a => a.QuestionId, a => a.Answer);

        [Fact]
        public void AnActiveSurveyIsAnsweredSentAndThenListedAsCompleted()
        {
            OpenActiveSurvey();
            // Question 101 takes one choice, which is stored as option id 1002.
            Screen.Tap("Kısmen");
            Screen.Tap("buttonNextQuestion");
            // Question 102 keeps both choices, stored as "1004;1006".
            Screen.Tap("İş güvenliği");
            Screen.Tap("Yangın önlemleri");
            // The numbered button jumps to question 103, where the Diğer option opens a text
            // field.
            Screen.Tap("3");
            Screen.Tap("Diğer");
            Screen.Type("editorUserAnswerInputText", "Bir arkadaşım");
            Screen.Tap("buttonPreviousQuestion");
            Assert.Contains("Hangi konuları faydalı buldunuz?", Screen.Render());
            Screen.Tap("3");
            Screen.Tap("buttonNextQuestion");
            Screen.Type("editorUserAnswerInputText", "Daha çok uygulama");
            Screen.Tap("buttonNextQuestion");
            Screen.Tap("Anketi Gönder");
            Assert.Contains("Anketi Başarıyla Tamamladınız.", Screen.Render());

            Assert.Equal(new Dictionary<long, string> { [101] = "1002", [102] = "1004;1006", [103] = "1009#other#Bir arkadaşım", [104] = "Daha çok uygulama" }, SentAnswers());
            Screen.Tap("Anket Listesine Geri Dön");
            // A sent survey leaves the active list.
            Assert.DoesNotContain("Eğitim Değerlendirme Anketi", Screen.Render());
            Screen.Tap("Tamamlanmiş Anketler");
            // The completed row shows the period, the date span and the entry count 1/1.
            Assert.Contains("- Eğitim Değerlendirme Anketi | Aralık dönemi değerlendirmesi | 1.09.2026 00:00-31.12.2031 23:59 | 1/1", Screen.Render());
        }

        [Fact]
        public void TheExitIconSendsTheTextTypedOnTheCurrentQuestion()
        {
            OpenActiveSurvey();
            Screen.Tap("3");
            Screen.Tap("Diğer");
            Screen.Type("editorUserAnswerInputText", "Afiş");
            Screen.Tap("exit_icon.png");

            // The text of the question still open is sent when leaving, together with its "other"
            // marker.
            Assert.Equal("1009#other#Afiş", SentAnswers()[103]);
        }

        [Fact]
        public void ASurveyThatFailsToLoadShowsTheErrorAndStartLoadsItAgain()
        {
            SignIn();
            Screen.Tap("Anketlerim");
            // The survey is withdrawn after the list was shown: its detail answers an error.
            lock (Server.State)
                Server.State.Surveys.RemoveAll(s => s.Id == 1);
            Screen.Tap("Eğitim Değerlendirme Anketi");
            Assert.Contains("[Tekrar Dene]", Screen.Render());
            // After Kapat, Başla loads the survey again. The failure repeats, and no survey page
            // (no exit icon) opens.
            Screen.Tap("Kapat");

            Screen.Tap("Başla");
            var screen = Screen.Render();
            Assert.Contains("[Tekrar Dene]", screen);
            Assert.DoesNotContain("exit_icon.png", screen);
        }

        [Fact]
        public void ASurveyWithoutQuestionsStartsWithoutALoadingIndicatorAndItsArrowsDoNothing()
        {
            // A survey with no questions, assigned to user 42 from today until tomorrow.
            Server.State.Surveys.Add(new SeedSurvey { Id = 9, TenantId = 54, Name = "Boş Anket", QuestionOrders = new List<SurveyQuestionOrder>() });
            Server.State.SurveyAssignments.Add(new SurveyAssignment { Id = 9, SurveyId = 9, Name = "Boş", StartDate = System.DateTime.Today, EndDate = System.DateTime.Today.AddDays(1), UserIds = { 42 } });

            OpenActiveSurvey("Boş Anket");
            Assert.DoesNotContain("Yükleniyor", Screen.Render());

            // With no questions, the next arrow does nothing, and the exit still sends the survey
            // as completed.
            Screen.Tap("buttonNextQuestion");
            Screen.Tap("exit_icon.png");
            Assert.Contains("Anketi Başarıyla Tamamladınız.", Screen.Render());
        }

        [Fact]
        public async Task SurveysAreListedAsActiveUpcomingOrCompletedAndASentOneMovesToCompleted()
        {
            SignIn();
            // Each item is listed as "survey id entries/max", separated by commas.
            async Task<string> Listed(EnvConsts.EventListStatus status) =>
                string.Join(", ", (await SurveyController.GetSurveys(status)).result.Select(s => s.SurveyId + " " + s.EntryCountMaxCount));

            Assert.Equal("1 0/0", await Listed(EnvConsts.EventListStatus.ActiveEvents));
            Assert.Equal("2 0/0", await Listed(EnvConsts.EventListStatus.UpcomingEvents));
            Assert.Equal("3 1/1", await Listed(EnvConsts.EventListStatus.ComletedEvents));

            // After one answer is sent, survey 1 leaves the active list and is listed with 3 among
            // the completed.
            await SurveyController.SendSurveyAnswers(new List<SurveyAnswerDto> { new SurveyAnswerDto { QuestionId = 101, Answer = "1001" } }, 1, 1, System.DateTime.UtcNow);

            Assert.Equal("", await Listed(EnvConsts.EventListStatus.ActiveEvents));
            Assert.Equal("1 1/1, 3 1/1", await Listed(EnvConsts.EventListStatus.ComletedEvents));
        }
    }

    /// <summary>The answer text the client sends for each survey question type.</summary>
    public class SurveyAnswerTextTests
    {
        /// <summary>
        /// Each tuple is one option: its id, whether it is selected, whether it is the "other"
        /// option, and its typed text.
        /// </summary>
        static OnSurveyQuestionDto Question(EnvConsts.SurveyQuestionTypes type, params (long id, bool selected, bool other, string text)[] options) =>
            new OnSurveyQuestionDto { QuestionType = type, Options = options.Select(o => new OnSurveyQuestionOptionDto { OptionId = o.id, OptionSelected = o.selected, IsOther = o.other, AnswerText = o.text }).ToList() };

        [Fact]
        public void EachQuestionTypeEncodesItsAnswer()
        {
            var one = EnvConsts.SurveyQuestionTypes.MultipleChoiseOneSelection;
            var many = EnvConsts.SurveyQuestionTypes.MultipleChoiseMultipleSelection;
            // With nothing selected the answer is empty, even though the "other" option has text
            // typed in.
            Assert.Equal("", Question(one, (1, false, false, ""), (2, false, true, "typed")).UserAnswerText);
            Assert.Equal("1", Question(one, (1, true, false, ""), (2, false, true, "typed")).UserAnswerText);
            // A selected "other" option appends #other# and its text to its id.
            Assert.Equal("2#other#typed", Question(one, (1, false, false, ""), (2, true, true, "typed")).UserAnswerText);
            Assert.Equal("1;3", Question(many, (1, true, false, ""), (2, false, false, ""), (3, true, false, "")).UserAnswerText);
            // With several selections the ids are joined with ';', and the "other" text comes
            // after the last id.
            Assert.Equal("1;3#other#typed", Question(many, (1, true, false, ""), (2, false, false, ""), (3, true, true, "typed")).UserAnswerText);
            // An open-ended question sends its text as typed.
            Assert.Equal("free text", Question(EnvConsts.SurveyQuestionTypes.OpenEndedQuestion, (7, false, false, "free text")).UserAnswerText);
        }
    }
}
