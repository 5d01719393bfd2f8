using System;
using System.Linq;
using System.Threading;
using DordaNor.Controls;
using DordaNor.libs.Extensions;
using DordaNor.Models.Exams;
using DordaNor.Models.Questions;
using DordaNor.Views;
using StandIn;
using Xamarin.Forms;
using Xunit;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Tests
{
    /// <summary>Job L14 from the start: the exam list, an exam taken through, its entry, answers and score on the server.</summary>
    public class ExamTests : LmsBackend
    {
        /// <summary>
        /// The right order of the sorting question's items. ShownSteps and the drag loop compare
        /// the screen's order against it.
        /// </summary>
        static readonly string[] FireSteps = { "Alarmı çalıştır", "Binayı boşalt", "Toplanma alanına git" };

        /// <summary>
        /// Signs in as ali, then taps the exam list. Every exam test reaches the list this way.
        /// </summary>
        static void ShowExams()
        {
            SignIn();
            Screen.Tap("Sınavlarım");
        }

        /// <summary>
        /// Opens the named exam and starts it. Because Başla is the last tap, the tests for a
        /// refused start can read the screen straight after it.
        /// </summary>
        static void OpenExam(string name)
        {
            ShowExams();
            Screen.Tap(name);
            Screen.Tap("Başla");
        }

        /// <summary>
        /// Collects the takers of all assignments and keeps the first one with this id. First
        /// throws when no taker matches, so a wrong id fails the test instead of giving an empty
        /// array. The tests use taker 1 for İş Güvenliği and taker 3 for Tahliye.
        /// </summary>
        ExamAssignmentTakerEntry[] EntriesOfTaker(long takerId) =>
            Server.State.ExamAssignments.SelectMany(a => a.ExamAssignmentTakers).First(t => t.Id == takerId).Entries.ToArray();

        /// <summary>
        /// Taps Bitir and then Sınavı Bitir, in that order, to end the exam.
        /// </summary>
        static void Finish()
        {
            Screen.Tap("Bitir");
            Screen.Tap("Sınavı Bitir");
        }

        [Fact]
        public void EveryQuestionTypeIsAnsweredSavedAndScored()
        {
            ShowExams();
            // The list row shows the exam name, its period and its date.
            Assert.Contains("- İş Güvenliği Temel Sınavı | Aralık 2026 dönemi | 1.12.2026 ", Screen.Render());
            Assert.Contains("| 0/3", Screen.Render());
            Screen.Tap("İş Güvenliği Temel Sınavı");
            Screen.Tap("Başla");
            Assert.Contains("Yangın söndürücüler hangi renkle işaretlenir?", Screen.Render());

            // Question 1 takes one choice.
            Screen.Tap("Kırmızı");
            Screen.Tap("forward_arrow_icon.png");
            // Question 2 takes several choices, so both taps stay selected.
            Screen.Tap("Baret");
            Screen.Tap("İş eldiveni");
            Screen.Tap("forward_arrow_icon.png");
            // Question 3 has two blanks, addressed as entryUserAnswer#1 and #2.
            Screen.Type("entryUserAnswer#1", "112");
            Screen.Type("entryUserAnswer#2", "amire");
            // Jumps to question 4 with its button on the number strip.
            Screen.Tap("4");
            foreach (var (left, right) in new[] { ("Kırmızı daire", "Yasak"), ("Sarı üçgen", "Dikkat"), ("Mavi daire", "Zorunluluk") })
            {
                Screen.Tap(left);
                Screen.Tap(right);
            }
            Screen.Tap("forward_arrow_icon.png");
            // The items come shuffled: each drag one row down swaps the first pair out of order.
            for (var shown = ShownSteps(); !shown.SequenceEqual(FireSteps); shown = ShownSteps())
                Screen.Drag(shown[Enumerable.Range(0, 2).First(i => Array.IndexOf(FireSteps, shown[i]) > Array.IndexOf(FireSteps, shown[i + 1]))], 52);
            Screen.Tap("back_arrow_icon.png");
            Finish();

            Assert.Contains("Sınavı Başarıyla Tamamladınız.", Screen.Render());
            // Exactly one entry was created for taker 1.
            var entry = Assert.Single(EntriesOfTaker(1));
            Assert.Equal(ExamConsts.ExamState.Completed, entry.ExamState);
            // All five answers are right, so the score is 100.
            Assert.Equal(100f, entry.Score);
            // Ordering by question id lets the next line expect ids 1 to 5. The answer text is
            // passed as the failure message so a wrong one is visible.
            var answers = Server.State.ExamAnswers.Where(a => a.ExamAssignmentTakerEntryId == entry.Id).OrderBy(a => a.QuestionId).ToList();
            Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, answers.Select(a => a.QuestionId));
            Assert.All(answers, a => Assert.True(a.IsCorrect, a.Answer));
            Screen.Tap("Sınav Listesine Geri Dön");
            Assert.Contains("| 1/3", Screen.Render());
        }

        /// <summary>
        /// Sorts the known steps by where each text first appears in the rendered screen, which
        /// gives the order on screen. A step that is missing from the screen gets IndexOf -1 and
        /// sorts first.
        /// </summary>
        static string[] ShownSteps()
        {
            var screen = Screen.Render();
            return FireSteps.OrderBy(step => screen.IndexOf(step)).ToArray();
        }

        [Fact]
        public void UnvisitedQuestionsScoreAsWrongAndBlanksTypedBeforeFinishingCount()
        {
            OpenExam("İş Güvenliği Temel Sınavı");
            // A wrong choice: the right answer to question 1 is Kırmızı.
            Screen.Tap("Mavi");
            Screen.Tap("back_arrow_icon.png");
            // Going back must not leave the page showing its loading state.
            Assert.DoesNotContain("(loading)", Screen.Render());
            Screen.Tap("3");
            Screen.Type("entryUserAnswer#1", "112");
            Screen.Type("entryUserAnswer#2", "amire");
            Finish();

            var entry = Assert.Single(EntriesOfTaker(1));
            // Only question 3 is right, and 1 of 5 questions gives 20. Questions 2, 4 and 5 were
            // never opened, yet they still count as wrong.
            Assert.Equal(20f, entry.Score);
            // The start and finish dates must carry the same DateTimeKind.
            Assert.Equal(entry.StartDate.Value.Kind, entry.FinishDate.Value.Kind);
            // Only the two answered questions are stored: "102", the chosen option's id, for
            // question 1, and the joined blanks for question 3.
            Assert.Equal(new[] { ("102", false), ("112;amire", true) }, Server.State.ExamAnswers.Select(a => (a.Answer, a.IsCorrect)));
        }

        [Fact]
        public void BlanksTypedBeforeSwipingTheNumberStripStayInTheirQuestion()
        {
            OpenExam("İş Güvenliği Temel Sınavı");
            Screen.Tap("3");
            Screen.Type("entryUserAnswer#1", "112");
            Screen.Type("entryUserAnswer#2", "amire");
            // The strip swiped back to the first button (30 units a button); the question loads once it stands still.
            Phone.Run(() => ((ExamPage)Xamarin.Forms.Application.Current.MainPage).FindByName<ScrollView>("scrollview").ScrollToAsync(0, 0, false));
            // The one-second wait lets time-based work on the phone come due before RunUntilIdle,
            // so the render sees the first question loaded.
            Thread.Sleep(1000);
            Phone.RunUntilIdle();

            Assert.Contains("Yangın söndürücüler hangi renkle işaretlenir?", Screen.Render());
            // The blanks typed on question 3 are saved under question 3, not under question 1,
            // which loads after the swipe.
            Assert.Equal(new[] { (3L, "112;amire", true) }, Server.State.ExamAnswers.Select(a => (a.QuestionId, a.Answer, a.IsCorrect)));
        }

        [Fact]
        public void AnExamThatFailsToLoadShowsTheError()
        {
            ShowExams();
            // The exam is withdrawn after the list was shown: its detail answers an error.
            lock (Server.State)
                Server.State.Exams.RemoveAll(e => e.Name == "İş Güvenliği Temel Sınavı");
            Screen.Tap("İş Güvenliği Temel Sınavı");

            // The error state offers a retry button.
            Assert.Contains("[Tekrar Dene]", Screen.Render());
        }

        [Fact]
        public void AnExamWhoseQuestionsCannotBePreparedDoesNotStart()
        {
            // A question without options makes the server fail preparing the questions: HTTP 500 with no body.
            Server.State.Exams.Single(e => e.Name == "İş Güvenliği Temel Sınavı").Questions[0].Options = null;
            OpenExam("İş Güvenliği Temel Sınavı");

            Assert.Contains("Sınava başlanamadı.", Screen.Render());
            // A start that fails leaves no entry behind.
            Assert.Empty(EntriesOfTaker(1));
        }

        [Fact]
        public void AnExamWithNoAttemptsLeftRefusesToStart()
        {
            // Taker 3 of this exam already has its one entry.
            OpenExam("Tahliye Tatbikatı Sınavı");

            var screen = Screen.Render();
            Assert.Contains("Sınava başlanamadı. Bu sınav için giriş hakkınız kalmamış olabilir.", screen);
            Assert.DoesNotContain("Tahliyede asansör kullanılır mı?", screen);
            // Still only the old entry: the refusal created no new one.
            Assert.Single(EntriesOfTaker(3));
        }

        /// <summary>
        /// Sets the elapsed time to 599 seconds, one short of the 10 * 60 these tests take as the
        /// limit. It then waits 2.5 s of real time so the countdown passes the limit, and drains
        /// the phone's queued work. A caller passes the page when it may no longer be MainPage.
        /// </summary>
        static void RunOutOfTime(ExamPage exam = null)
        {
            Phone.Run(() => (exam ?? (ExamPage)Xamarin.Forms.Application.Current.MainPage).SecondsElapsed = 10 * 60 - 1);
            Thread.Sleep(2500);
            Phone.RunUntilIdle();
        }

        [Fact]
        public void RunningOutOfTimeFinishesTheExam()
        {
            OpenExam("İş Güvenliği Temel Sınavı");
            Screen.Tap("Kırmızı");
            RunOutOfTime();
            Assert.Contains("Süreniz Doldu", Screen.Render());
            Screen.Tap("Tamam");

            Assert.Contains("Sınavı Başarıyla Tamamladınız.", Screen.Render());
            Assert.Equal(20f, Assert.Single(EntriesOfTaker(1)).Score);
        }

        [Fact]
        public void TheCountdownStopsWhenTheExamIsFinished()
        {
            OpenExam("İş Güvenliği Temel Sınavı");
            Finish();
            // The finish date is kept so the test can show that the timer did not finish the exam
            // a second time.
            var finished = Assert.Single(EntriesOfTaker(1)).FinishDate;

            RunOutOfTime();
            Assert.DoesNotContain("Süreniz Doldu", Screen.Render());
            Assert.Equal(finished, Assert.Single(EntriesOfTaker(1)).FinishDate);
        }

        [Fact]
        public void TheCountdownStopsWhenTheExamPageIsLeft()
        {
            OpenExam("İş Güvenliği Temel Sınavı");
            // The page is held before leaving it, so the timer can still be driven on it
            // afterwards.
            var exam = Phone.Read(() => (ExamPage)Xamarin.Forms.Application.Current.MainPage);
            // The page's way out to the exam list ("Sınavlarım" of the dialog after a failed finish).
            Phone.Run(exam.DialogFinishExamCancelButton_Click);
            RunOutOfTime(exam);

            // dialog1 stays hidden, so the time-out dialog never appeared on the page that was
            // left.
            Assert.False(Phone.Read(() => exam.FindByName<DialogAndConfirmMessage>("dialog1").IsVisible));
        }
    }

    /// <summary>The answer encodings of ExamExtensions, graded against the key the server sends.</summary>
    public class ExamGradingTests
    {
        /// <summary>
        /// Builds an option with its decrypted correctness and order. The text defaults to empty
        /// and the order to 0.
        /// </summary>
        static QQuestionOption Option(long id, bool isCorrect, string text = "", int order = 0) =>
            new QQuestionOption { Id = id, DecryptedIsCorrect = isCorrect, OptionText = text, DecryptedOrder = order };

        /// <summary>The key, and the user's answer after <paramref name="answer"/> on the options as the page shows them.</summary>
        static (string, string) Grade(QuestionTypes type, Action<OnExamQuestionOptionDto[]> answer, params QQuestionOption[] options)
        {
            // The shown options keep their option ids and text and are numbered 1, 2, … in the
            // order given. This numbering is how the sorting case gets its positions.
            var shown = options.Select((o, i) => new OnExamQuestionOptionDto { OptionId = o.Id, OptionText = o.OptionText, ShowingOrder = i + 1 }).ToList();
            answer(shown.ToArray());
            // Left: the key built from the options' correctness, text or order. Right: the answer
            // built from the shown options after the user's action.
            return (new QQuestionModel { QuestionOptions = options.ToList() }.GetCorrectAnswerText(type), new OnExamQuestionDto { QuestionType = type, Options = shown }.UserAnswerText);
        }

        [Fact]
        public void EachQuestionTypeIsEncodedAsItsKey()
        {
            // One selection: the key is the id of the correct option, and the user's answer is the
            // id of the chosen one.
            Assert.Equal(("2", "2"), Grade(QuestionTypes.MultipleChoiseOneSelection, o => o[1].OptionSelected = true, Option(1, false), Option(2, true)));
            // Several selections: the ids are joined with ';'. Only option 1 was picked, so the
            // answer is "1".
            Assert.Equal(("1;3", "1"), Grade(QuestionTypes.MultipleChoiseMultipleSelection, o => o[0].OptionSelected = true, Option(1, true), Option(2, false), Option(3, true)));
            // The blank texts are joined with ';'. The key decodes the HTML entity in "a&amp;b",
            // so it matches the typed "a&b".
            Assert.Equal(("112;a&b", "112;a&b"), Grade(QuestionTypes.FillBlanks, o => { o[0].AnswerText = "112"; o[1].AnswerText = "a&b"; }, Option(1, true, "112"), Option(2, true, "a&amp;b")));
            // An empty first blank is left out of the answer entirely, not kept as ";amire".
            Assert.Equal(("112;amire", "amire"), Grade(QuestionTypes.FillBlanks, o => o[1].AnswerText = "amire", Option(1, true, "112"), Option(2, true, "amire")));
            // Matching writes id_answer, ordered by option id. Option 2, shown first, was given
            // "2" and gives "2_2", while option 1, left empty, gives "1_".
            Assert.Equal(("1_1;2_2", "1_;2_2"), Grade(QuestionTypes.Matching, o => o[0].AnswerText = "2", Option(2, true), Option(1, true)));
            // Sorting writes id_position. The key uses the decrypted order, and the answer uses
            // the shown order: id 2 is shown first, so the answer gives "2_1" and "1_2".
            Assert.Equal(("1_1;2_2", "1_2;2_1"), Grade(QuestionTypes.Sorting, o => { }, Option(2, true, order: 2), Option(1, true, order: 1)));
        }
    }
}
