/*
 * Handles moving between the questions of an exam and finishing it. Previous and next buttons
 * reload a question by index and close the matching panel. FocusOnQuestionIndex restyles the
 * numbered question buttons and scrolls the strip toward the current question. Finishing goes
 * through a confirm dialog whose one-shot handler calls FinishExam, which saves answers off the UI
 * thread, scores the exam, posts the completed entry, and then either shows the finished panel or
 * offers a retry or a return to the exam list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Models.Exams;
using DordaNor.Views.ItemPlayer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DordaNor.Models.Dto;
using static DordaNor.libs.EnvController.EnvConsts;
using DordaNor.Localization;
using Xamarin.Essentials;

namespace DordaNor.Views
{
    public partial class ExamPage : BaseContentPage
    {
        /// <summary>
        /// Restyles every numbered button. The current question's button is enlarged to 40x40 with
        /// font 16 and the others drop to 30x30 with font 10. Answered questions get white text on
        /// a dark fill, and unanswered ones get the reverse.
        /// </summary>
        private void ChangeSubQuestionIndexButtonsColors()
        {
            int stacklayoutIndex = 0;

            if (questionIndex > 0)
                stacklayoutIndex = questionIndex - 1;

            // On the last question the start is pulled back to Count-3. With 10 questions and
            // questionIndex 9, stacklayoutIndex becomes 7, so the range tested below runs from 6
            // through 10.
            if (questionIndex == this.examDto.Questions.Count - 1)
                stacklayoutIndex = this.examDto.Questions.Count - 3;

            for (int i = 0; i < stackQuestionButtonsWithNumbers.Children.Count; i++)
            {
                if (stackQuestionButtonsWithNumbers.Children[i] is Button)
                {
                    if (i >= stacklayoutIndex - 1 && i < stacklayoutIndex + 4)
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).IsVisible = true;
                    else
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).IsVisible = true;

                    // Button text is read as a 1-based question number and turned into an index
                    // into examDto.Questions. Text that is not numeric makes Convert.ToInt32
                    // throw.
                    int buttonQuestionIndex = Convert.ToInt32((stackQuestionButtonsWithNumbers.Children[i] as Button).Text) - 1;
                    if (buttonQuestionIndex == questionIndex)
                    {
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).WidthRequest = 40;
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).HeightRequest = 40;
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).FontSize = 16;
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).Margin = new Thickness(0, 0, 0, 0);
                    }
                    else
                    {
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).FontSize = 10;
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).WidthRequest = 30;
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).HeightRequest = 30;
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).Margin = new Thickness(0, 0, 0, 0);
                    }

                    // A question counts as answered when any option is selected or holds non-empty
                    // answer text, which covers both choice questions and typed answers.
                    if (examDto.Questions[buttonQuestionIndex].Options.Where(a => a.OptionSelected ||
                    !string.IsNullOrEmpty(a.AnswerText)).Count() > 0)
                    {
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).TextColor = Color.White;
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).BackgroundColor = Color.FromHex("#2A1E5E");
                    }
                    else
                    {
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).TextColor = Color.FromHex("#2A1E5E");
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).BackgroundColor = Color.White;
                    }
                }
            }
        }

        private async void ButtonNextQuestion_Clicked(object sender, EventArgs e)
        {
            // The index is passed to LoadQuestion without a bounds check here, and then the
            // matching close handler is invoked with the same sender and args.
            LoadQuestion(questionIndex + 1, false);
            BtnMatchingClose_Clicked(sender, e);
            
        }

        private async void ButtonPreviousQuestion_Clicked(object sender, EventArgs e)
        {
            LoadQuestion(questionIndex - 1, false);
            BtnMatchingClose_Clicked(sender, e);
        }

        public async void FocusOnQuestionIndex()
        {
            ChangeSubQuestionIndexButtonsColors();
            // Scrolls horizontally by 30 units per question, the width of an unselected button,
            // and keeps the current vertical offset without animation. For example, questionIndex
            // 5 scrolls X to 150.
            await scrollview.ScrollToAsync(questionIndex * 30, scrollview.ScrollY, false);
        }

        private async void FinishExam()
        {
            loadingIndicator1.ShowIndicator = true;
            // Fill-in-the-blank answers are collected before SaveAnswer runs so that they are part
            // of the save.
            TakeFillBlankAnswers();

            // SaveAnswer runs on a thread-pool thread. If it returns false, the method only hides
            // the indicator.
            if (await Task.Run(() => SaveAnswer()))
            {
                // Score is the percentage of questions whose UserAnswerIsCorrect is true, computed
                // in integer arithmetic before the float cast. For example, 7 correct out of 9
                // gives 700/9 = 77. An empty Questions list throws DivideByZeroException.
                examDto.ExamAssignmentTakerEntry.Score = (float)(100 * examDto.Questions.Where(a => a.UserAnswerIsCorrect == true).Count() / examDto.Questions.Count);
                examDto.ExamAssignmentTakerEntry.ExamState = ExamConsts.ExamState.Completed;
                // FinishDate is recorded in UTC, as the entry's StartDate.
                examDto.ExamAssignmentTakerEntry.FinishDate = DateTime.UtcNow;

                var response = await ExamController.FinishExam(examDto.ExamAssignmentTakerEntry);
                loadingIndicator1.ShowIndicator = false;

                if (response.success)
                {
                    // Training progress is reported only when both TrainingId and TrainingItemId
                    // have values.
                    if (TrainingId.HasValue && TrainingItemId.HasValue)
                        await TrainingController.TrainingParticipantItemChangeSet(TrainingId.Value, TrainingItemId.Value);

                    // Swaps the question view for the finished view and hides the scrollbar icon.
                    stackExamQuestion.IsVisible = false;
                    stackItemFinished.IsVisible = true;
                    ScrollbarIcon.IsVisible = false;
                }
                else
                { 
                     // On failure, confirm reruns FinishExam through
                     // DialogFinishExamConfirmButton_Click, and the other choice returns to the
                     // exam list.
                     dialog1.ShowCustomDialog(ehandler1, Localization.MobileResource.Uyari, Localization.MobileResource.SonuclarinizGonderilirkenHataOlustu, Localization.MobileResource.TekrarDene, "", Localization.MobileResource.Sinavlarim, DialogFinishExamConfirmButton_Click, DialogFinishExamCancelButton_Click);
                }
            }

            // Reached on every path, including a failed save, so the indicator is always hidden at
            // the end.
            loadingIndicator1.ShowIndicator = false;
        }

        public void DialogFinishExamConfirmButton_Click()
        {
            this.loadingIndicator1.ShowIndicator = true;
                this.FinishExam();
        }
        public void DialogFinishExamCancelButton_Click()
        {
            GoToListPage();
        }

        private void GoToListPage()
        {
            // Replaces the whole main page with a new navigation root instead of popping, so the
            // exam page is no longer in the stack.
            Application.Current.MainPage = new NavigationPage(new MainPageCustomTabbedPage(ListPageType, false));
        }

        private void ButtonFinishExam_Clicked(object sender, EventArgs e)
        {
            dialog1.ParamConfirmCancelButtonText = MobileResource.SinavaDon;
            dialog1.ParamConfirmOKButtonText = MobileResource.SinaviBitir;
            dialog1.ParamPopupMessage = MobileResource.SinaviBitirmekIstedinizeEminmisiniz_;
            dialog1.IsVisible = true;
            // The button's CommandParameter picks the action. The handler detaches itself after
            // any click, so each opening of the dialog has exactly one live handler.
            ehandler1 = async (sender1, e1) =>
            {
                switch (Convert.ToInt32((sender1 as Button).CommandParameter))
                {
                    case (int)EnvConsts.DialogAndConfirmButtonType.ConfirmOK:
                        {
                            dialog1.IsVisible = false;
                            FinishExam();
                            break;
                        }

                    // Cancel only hides the dialog, and the exam stays open as it was.
                    case (int)EnvConsts.DialogAndConfirmButtonType.ConfirmCancel:
                        {
                            dialog1.IsVisible = false;
                            break;
                        }
                }

                dialog1.ButtonClick -= ehandler1;
            };
            dialog1.ButtonClick += ehandler1;
        }
        private async void Dialog1_ButtonClick(object sender, EventArgs e)
        {
           
        }
    }
}
