/*
 * Runs an exam screen: it first loads and shows the exam's information text, and on approval
 * starts an entry on the server, reads the cached questions and shows them one at a time with a
 * countdown. A horizontal strip of numbered buttons, 30 units per question, also serves as the
 * navigator: scrolling it picks a question by position, restyles the buttons by answered state,
 * and after a short settle period snaps to and loads that question. LoadQuestion is the single
 * path for moving between questions; it first collects typed blank answers and saves if something
 * changed, then rebuilds the option views for the question type. The countdown timer and
 * LoadQuestion share SecondsElapsed, and LoadQuestion gives back the seconds spent inside it.
 * Stepping past the last question, or the timer reaching zero, leads to FinishExam through a
 * dialog.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DordaNor.libs.EnvController;
using DordaNor.Models.Exams;
using DordaNor.Models.Dto;
using DordaNor.Controls;
using DordaNor.Controls.ExamControls;
using DordaNor.libs;
using DordaNor.libs.CustomControls;
using DordaNor.libs.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DordaNor.Models.Dto.ExamDto;
using DordaNor.Localization;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamPage : BaseContentPage
    {
        /// <summary>
        /// Seconds of quiet, counted in 0.1 steps by the 100 ms settle timer in OnScrolled, needed
        /// before a scroll becomes a question change; 0.2 means two counting ticks.
        /// </summary>
        float scrollSettleDelay = 0.2f;
        bool StopTimerAtBackground;
        long ExamDurationSecond;
        /// <summary>
        /// Seconds counted by the StartTimer loop since the exam started; LoadQuestion puts it back
        /// to its value on entry, so time spent saving and rebuilding a question is not charged.
        /// </summary>
        public long SecondsElapsed = 0;
        /// <summary>
        /// Set in StartExam: true for durations of 3600 seconds or more, which switches the
        /// countdown label from mm:ss to hh:mm:ss.
        /// </summary>
        bool ExamDurationHasHour = false;
        public float scrollState = 0;
        long AssignmentId;
        long ExamId;
        ExamDetailDto examDetailDto;
        OnExamDto examDto;
        AppPage ListPageType;
        long? TrainingId; long? TrainingItemId;


        /// <summary>
        /// Click handler for dialog1; LoadQuestion assigns it and it unsubscribes itself after one
        /// click, and it is also passed to ShowCustomDialog.
        /// </summary>
        EventHandler ehandler1;

        // Exam variables
        int QuestionButtonNumberOnScreen; // Question btuton adet 

        #region autoscroll with delay
        /// <summary>
        /// Question index under the strip's scroll position, ScrollX divided by the 30-unit button
        /// pitch and rounded; the settle timer loads this one.
        /// </summary>
        int scrolledQuestionIndex;
        /// <summary>
        /// Counter the settle timer raises by 0.1 each tick; every Scrolled event sets it back to
        /// 0, so a continuing scroll restarts the wait.
        /// </summary>
        float scrollSettleTime = 0;
        /// <summary>
        /// Set by each Scrolled event and cleared by the settle timer, giving one extra tick of
        /// grace after the counter is full.
        /// </summary>
        private bool justScrolled;


        #endregion


        /// <summary>
        /// Index of the question currently on screen; it starts at 0 and changes only in
        /// LoadQuestion, after the previous answers are taken and saved.
        /// </summary>
        int questionIndex;
        OnExamQuestionDto SelectedQuestion;

        /// <summary>
        /// Raised by TakeFillBlankAnswers when typed text differs from the stored answer;
        /// LoadQuestion saves only when it is set and clears it after every load.
        /// </summary>
        bool AnswerChanged;
        /// <summary>
        /// Stores the assignment, exam and return-page context, wires the button strip's scroll
        /// handler and starts loading the exam details; LoadExamData is async void, so the
        /// constructor returns before the details arrive.
        /// </summary>
        public ExamPage(long _assignmentId, long _examId, string _examName, AppPage _listPageType, long? _trainingId = null, long? _trainingItemId = null)
        {
            InitializeComponent();

            this.AssignmentId = _assignmentId;
            this.ExamId = _examId;
            this.Title = _examName;
            this.ListPageType = _listPageType;
            this.TrainingId = _trainingId;
            this.TrainingItemId = _trainingItemId;

            // The finished-item control is told this item is an exam and which list page to return
            // to.
            controlItemFinished.ItemType = TrainingItemType.Exam;
            controlItemFinished.ReturnToListPageType = _listPageType;

            titleText.Text = Title;

            scrollview.WidthRequest = 100;
            scrollview.Scrolled += OnScrolled;
            LoadExamData();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Soru buttonlarının ekrana sığan kadarını hesaplamak için
            QuestionButtonNumberOnScreen = (int)Math.Floor(double.Parse(((Width - 130) / 30).ToString())) + 1;
            // Worked example: a width of 360 gives floor(230 / 30) + 1 = 8, capped here to 7
            // buttons; a width of 250 gives floor(120 / 30) + 1 = 5.
            if (QuestionButtonNumberOnScreen > 7)
            {
                QuestionButtonNumberOnScreen = 7;
            }
            // Each button takes 30 units, plus 10 spare: 7 buttons make the strip 220 wide, 5 make
            // it 160.
            scrollview.WidthRequest = (QuestionButtonNumberOnScreen * 30) + 10;
        }

        // Scrollview scroll eventine bağlı, scroll olduğunda tetiklenir
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            double scrollPosition = scrollview.ScrollX;

            scrollSettleTime = 0;

            // For example, ScrollX 95 gives 95 / 30 = 3.17, rounded to index 3, the fourth
            // question.
            scrolledQuestionIndex = (int)Math.Round(scrollPosition / 30);

            Console.WriteLine(DateTime.Now.ToString() + "scrolled");
            justScrolled = true;
            // questionIndex stays the question on screen until LoadQuestion has kept its answers.
            if (scrolledQuestionIndex != questionIndex)
            {
                int questionButtonOnScreenPoint = 0;// bu değer scroll edilen yerden itibaren hakgı soruların ekran üzerinde ölçeklendirileceğini gösterir
                if (scrolledQuestionIndex == 0) questionButtonOnScreenPoint = -1;// bu olmadan scroll edilmediği sürece ilk sorunun ölçeklendirilmiyordu

                if (scrolledQuestionIndex > 1)
                {
                    questionButtonOnScreenPoint = scrolledQuestionIndex - 1;// soru butonlarının ölçeklendirilmeye yarayan değişkene ata
                }

                for (int i = 0; i < stackQuestionButtonsWithNumbers.Children.Count; i++)// tüm soru buttonları döngü
                {
                    // renk ve boyut set edilecek button arama
                    if (stackQuestionButtonsWithNumbers.Children[i] is Button)// loopda ki eleman bir buutton mı?
                    {
                        if (i >= (questionButtonOnScreenPoint - 1) && i < (questionButtonOnScreenPoint + 3))// ekranda görünecek olan bütün buttonların görüntülenmesini sağlayacak syntax
                        {
                            (stackQuestionButtonsWithNumbers.Children[i] as Button).IsVisible = true;
                        }

                        else
                        {
                            (stackQuestionButtonsWithNumbers.Children[i] as Button).IsVisible = true;
                        }

                        // Button texts hold the 1-based question number, so text "5" maps to index
                        // 4, which is also used below to read that question's options.
                        int buttonQuestionIndex = Convert.ToInt32((stackQuestionButtonsWithNumbers.Children[i] as Button).Text) - 1;// soru buttonunda ki text 

                        if (buttonQuestionIndex == scrolledQuestionIndex)// soru index ile oluşturulan buttonun index i aynı ise 
                        {
                            // mevcut soru ölçeklendiriliyor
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
                        //soru buttonlarının cevaplanma finklerine göre yeniden reload edilen syntax
                        if (examDto.Questions[buttonQuestionIndex].Options.Where(a => a.OptionSelected || !string.IsNullOrEmpty(a.AnswerText)).Count() > 0)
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

                // scroll bir süre bekletilerek event tetiklenmesini minimuma indirmemizi sağlar
                // 100 milisaniye bekletmeste ölçeklendirebilecek süreyi çok artırmadan scroll ekstra bekletilerek tetiklenmemesi sağlanıyor
                new Command(() =>
                {

                    // Ticks every 100 ms and adds 0.1 until the counter reaches scrollSettleDelay
                    // (0.2), so there are about two quiet ticks. It then snaps the strip to the
                    // whole button at scrolledQuestionIndex * 30, loads that question and stops.
                    Device.StartTimer(new TimeSpan(0, 0, 0, 0, 100), () =>
                    {
                        // Every Scrolled event whose index differs from questionIndex starts
                        // another such timer, and all of them read the same shared counter and
                        // flag; while the counter is below the delay a tick only counts.
                        if (scrollSettleTime < scrollSettleDelay)
                        {
                            scrollSettleTime += 0.1f;
                            return true;
                        }

                        // Trace after the last scroll: ticks one and two raise the counter to 0.1
                        // and 0.2, tick three finds justScrolled still set and clears it, and tick
                        // four snaps and loads, so the question changes about 400 ms after
                        // scrolling stops.
                        if (justScrolled)
                        {
                            justScrolled = false;
                            return true;
                        }
                        else if (scrollSettleTime >= scrollSettleDelay)
                        {
                            // Snaps without animation to the whole button, e.g. index 3 to offset
                            // 90; the returned task is not awaited, so the load below starts at
                            // once.
                            scrollview.ScrollToAsync(scrolledQuestionIndex * 30, scrollview.ScrollY, false);
                            LoadQuestion(scrolledQuestionIndex);
                            // Returning false stops this timer; returning true keeps it ticking.
                            return false;
                        }
                        else
                            return false;
                    });
                }).Execute(null);
            }
        }

        /// <summary>
        /// Reached when the countdown hits zero: an information dialog whose single OK button runs
        /// FinishExam.
        /// </summary>
        private async void TimeUpHandler()
        {
            XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.SinavHakkinda, MobileResource.SurenizDoldu, MobileResource.Tamam, "", "", FinishExam);
        }

        /// <summary>
        /// Starts the one-second countdown; in this page only LoadQuestion calls it, and only on
        /// the first load.
        /// </summary>
        private void StartTimer()
        {
            StopTimerAtBackground = true;
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                // The countdown ends with the exam: once finished, the questions are no longer shown;
                // and once the page is left, it has no parent.
                if (!stackExamQuestion.IsVisible || Parent == null)
                    return false;
                SecondsElapsed++;
                // Worked example: a 1500-second exam has 1499 left after one tick, shown as 24:59;
                // a 5400-second exam has 5399 left, shown as 01:29:59.
                long secondLeft = ExamDurationSecond - SecondsElapsed;
                TimeSpan t = TimeSpan.FromSeconds(secondLeft);
                string leftTimeString = "";
                if (ExamDurationHasHour)
                {

                    leftTimeString = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);

                }
                else
                {
                    leftTimeString = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);

                }
                // The label update is marshalled to the main thread, where views may be changed.
                Device.BeginInvokeOnMainThread(() =>
                {
                    labelExamDuration.Text = leftTimeString;
                });

                // The timer keeps running while time remains; at zero or below it stops and hands
                // over to TimeUpHandler.
                if (secondLeft > 0)
                {
                    return true;
                }
                TimeUpHandler();
                return false;
            });
        }

        /// <summary>
        /// Fetches the exam details on a worker thread and fills the information web view and the
        /// title; on failure it offers a retry, which runs this method again, or a close.
        /// </summary>
        private async void LoadExamData()
        {
            loadingIndicator1.ShowIndicator = true;
            // Cleared before the fetch, so a retry does not leave the previous text on screen
            // while loading.
            webviewInformationText.Source = null;
            IdeaResponseDto<ExamDetailDto> resultGetExamDetail = await Task.Run(() =>
                                                                         ExamController.GetExamDetail(ExamId));
            if (resultGetExamDetail.success)
            {

                examDetailDto = resultGetExamDetail.result;


                webviewInformationText.Source = examDetailDto.InformationText.ToHtmlWebViewSource();

                this.Title = examDetailDto.Name;


            }
            else
            {
                // The server's error message is appended to the localized warning; the confirm
                // button retries through DialogExamDataConfirmButton_Click.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.VerilerYuklenirkenHataOlustu + resultGetExamDetail.error.message,
                                 MobileResource.TekrarDene, "", MobileResource.Kapat, DialogExamDataConfirmButton_Click, DialogExamDataCancelButton_Click);
            }
            // Reached on both paths, so the indicator is hidden even while the error dialog is
            // open.
            loadingIndicator1.ShowIndicator = false;
        }

        /// <summary>
        /// Retry path of the load-failure dialog.
        /// </summary>
        public void DialogExamDataConfirmButton_Click()
        {
            loadingIndicator1.ShowIndicator = true;
            LoadExamData();
        }

        /// <summary>
        /// Close path of the load-failure dialog: it only hides the indicator, leaving the page
        /// without details.
        /// </summary>
        public void DialogExamDataCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }
        void ButtonCancel_Clicked(object sender, EventArgs e)
        {
            GoToListPage();
        }
        /// <summary>
        /// Asks the server to start an exam entry, then switches the page to the question view.
        /// </summary>
        async void ButtonApprove_Clicked(object sender, EventArgs e)
        {
            loadingIndicator1.ShowIndicator = true;
            // No entry was created (no attempts left, or the server failed): the intro stays, with a message.
            if (!await ExamController.StartExam(AssignmentId, ExamId))
            {
                loadingIndicator1.ShowIndicator = false;
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.SinavHakkinda, MobileResource.SinavaBaslanamadi, MobileResource.Tamam);
                return;
            }
            AppSettings.GET_DATA<OnExamDto>(AppConstants.MesConstants.ExamQuestionsCacheKey + AppSettings.USERID);
            // StartExam returns true on every path, so the indicator is always hidden here once
            // the start call succeeded.
            if (StartExam())
            {
                loadingIndicator1.ShowIndicator = false;
            }
        }

        /// <summary>
        /// Swaps the intro for the question pane and reads the questions cached in AppSettings
        /// under the questions key plus the user id. The count, the duration and the buttons are
        /// set up, and the first question is loaded, only when the data exists, has a positive
        /// EntryId and holds at least one question; otherwise the pane stays empty and no countdown
        /// starts.
        /// </summary>
        private bool StartExam()
        {

            stackExamQuestion.IsVisible = true;
            stackInformationText.IsVisible = false;
            ScrollbarIcon.IsVisible = true;
            examDto = AppSettings.GET_DATA<OnExamDto>(AppConstants.MesConstants.ExamQuestionsCacheKey + AppSettings.USERID);

            if (examDto != null)
            {
                if (examDto.EntryId > 0)
                {
                    if (examDto.Questions.Count > 0)
                    {
                        labelTotalQuestionCount.Text = examDto.Questions.Count.ToString();
                        ExamDurationSecond = examDto.DurationAsSecond;
                        ExamDurationHasHour = false;
                        // Exactly 3600 seconds already counts as having hours, so a one-hour
                        // exam's first tick shows 00:59:59 rather than 59:59.
                        if (ExamDurationSecond >= 3600)
                        {
                            ExamDurationHasHour = true;
                        }

                        AddSubQuestionIndexButtons();
                        // isFirstLoad skips the save and starts the countdown.
                        LoadQuestion(0, true);
                    }

                }

            }


            return true;
        }

        /// <summary>
        /// Moves to newQuestionIndex: keeps typed blank answers, saves them on a worker thread if
        /// anything changed, then rebuilds the question text and option views. An index past the
        /// last question asks whether to finish the exam, and a negative index does nothing more.
        /// examDto must already hold questions, as the first step reads the question at
        /// questionIndex.
        /// </summary>
        async void LoadQuestion(int newQuestionIndex, bool isFirstLoad = false)
        {
            // Elapsed time is captured here and restored at the end, so seconds the countdown adds
            // while saving or rebuilding are not counted; e.g. 120 at entry and a 3-second save
            // that raises it to 123 ends back at 120.
            long SecondsElapsedOnProcessStarted = SecondsElapsed;
            TakeFillBlankAnswers();
            if (isFirstLoad)
            {
                // On the first load any change flag left from earlier is dropped, so nothing is
                // saved before a question has been shown.
                AnswerChanged = false;
            }
            if (!isFirstLoad && AnswerChanged)
            {
                loadingIndicator1.ShowIndicator = true;
                await Task.Run(() => SaveAnswer());
                FocusOnQuestionIndex();
            }
            // The save above has already happened, so answers are kept even when the user steps
            // past either end.
            if (newQuestionIndex > examDto.Questions.Count - 1 || newQuestionIndex < 0)
            {
                loadingIndicator1.ShowIndicator = false;
                if (newQuestionIndex > examDto.Questions.Count - 1)//çıkmak isteyen kullanıcı için
                {
                    dialog1.ParamConfirmCancelButtonText = MobileResource.Iptal;
                    dialog1.ParamConfirmOKButtonText = MobileResource.SinaviBitir;
                    dialog1.ParamPopupMessage = MobileResource.SonSorudasiniz_SinaviBitirmekIstermisiniz_;
                    dialog1.IsVisible = true;
                    // The handler reads the clicked button's CommandParameter: ConfirmOK hides the
                    // dialog and finishes the exam, ConfirmCancel only hides it, and after any
                    // click it unsubscribes itself so later dialogs do not reuse it.
                    ehandler1 = new EventHandler((object sender, System.EventArgs e) =>
                    {
                        switch (Convert.ToInt32(((Button)sender).CommandParameter))
                        {
                            case (int)DialogAndConfirmButtonType.ConfirmOK:
                                dialog1.IsVisible = false;
                                FinishExam();
                                break;
                            case (int)DialogAndConfirmButtonType.ConfirmCancel:
                                dialog1.IsVisible = false;
                                break;
                            case (int)DialogAndConfirmButtonType.DialogOK:
                                break;
                        }
                        dialog1.ButtonClick -= ehandler1;
                    });
                    dialog1.ButtonClick += ehandler1;
                }
                return;
            }
            // Only from here is the new question current; TakeFillBlankAnswers above still worked
            // on the old one.
            questionIndex = newQuestionIndex;
            SelectedQuestion = examDto.Questions[questionIndex];
            labelQuestionText.Text = SelectedQuestion.Text.StripHTML();

            // Blanks are written as {1}, {2} and so on in the question text and widened to {__1__}
            // style markers, one per option: with two options, {1} and {2} are replaced.
            if (SelectedQuestion.QuestionType == QuestionTypes.AdaptiveFillBlanks || SelectedQuestion.QuestionType == QuestionTypes.FillBlanks)
            {
                for (int i = 0; i < SelectedQuestion.Options.Count; i++)
                {
                    labelQuestionText.Text = labelQuestionText.Text.Replace("{" + (i + 1) + "}", "{__" + (i + 1) + "__}");
                }
            }

            labelQuestionIndex.Text = (questionIndex + 1).ToString();

            // Drag state from the previous question is cleared along with its option views.
            itemDragged = "";
            itemDropped = "";
            stackOptions.Children.Clear();
            // Padding goes back to zero each time because only the sorting layout adds right
            // padding.
            stackOptions.Padding = new Thickness(0);
            switch (SelectedQuestion.QuestionType)
            {
                // Choice questions get one option view per option, carrying the OptionId in
                // ClassId, ticked if OptionSelected, and labelled by GetAlphabeticalOrder for
                // positions 0, 1, 2 and on.
                case QuestionTypes.MultipleChoiseOneSelection:
                case QuestionTypes.MultipleChoiseMultipleSelection:
                case QuestionTypes.AdaptiveMultipleChoiseOneSelection:
                case QuestionTypes.AdaptiveMultipleChoiseMultipleSelection:
                    for (int i = 0; i < SelectedQuestion.Options.Count; i++)
                    {
                        OnExamQuestionOptionDto option = SelectedQuestion.Options[i];

                        QuestionOptionView viewItem = new QuestionOptionView()
                        {
                            ParamOptionText = option.OptionText,
                            ParamSelectCellType = option.OptionSelected ? ExamConsts.ExamQuestionOptionClickEventType.SelectAndTickCell : ExamConsts.ExamQuestionOptionClickEventType.Unselect,
                            ClassId = option.OptionId.ToString(),
                        };
                        viewItem.ButtonClick += OptionSelected_ButtonClick;
                        viewItem.labelChoiceOrder.IsVisible = true;
                        viewItem.labelChoiceOrder.Text = XamExtensions.GetAlphabeticalOrder(i);

                        stackOptions.Children.Add(viewItem);
                    }
                    break;
                // ParamOptionOrder holds the 1-based blank number that TakeFillBlankAnswers reads
                // back to find the option, and ParamAnswerText restores text already typed.
                case QuestionTypes.FillBlanks:
                case QuestionTypes.AdaptiveFillBlanks:
                    for (int i = 0; i < SelectedQuestion.Options.Count; i++)
                    {
                        QuestionOptionFillBlankView viewItem = new QuestionOptionFillBlankView()
                        {
                            ParamOptionOrder = (i + 1).ToString(),
                            ParamAnswerText = SelectedQuestion.Options[i].AnswerText
                        };
                        stackOptions.Children.Add(viewItem);
                        viewItem.labelChoiceOrder.IsVisible = true;
                        viewItem.labelChoiceOrder.Text = (i + 1).ToString();

                    }
                    break;
                // Each matching row pairs the option text with a 48-unit round button; both carry
                // the OptionId in ClassId and share buttonMatchingOptions_Clicked, and the text
                // shows as selected once the option has a non-empty AnswerText.
                case QuestionTypes.Matching:
                case QuestionTypes.AdaptiveMatching:
                    for (int i = 0; i < SelectedQuestion.Options.Count; i++)
                    {

                        OnExamQuestionOptionDto option = SelectedQuestion.Options[i];
                        StackLayout paneItem = new StackLayout
                        {
                            ClassId = option.OptionId.ToString(),
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Orientation = StackOrientation.Horizontal
                        };

                        QuestionOptionView labelItem = new QuestionOptionView()
                        {
                            ClassId = option.OptionId.ToString(),
                            ParamOptionText = option.OptionText,
                            ParamSelectCellType = string.IsNullOrEmpty(option.AnswerText) == false ? ExamConsts.ExamQuestionOptionClickEventType.SelectCell : ExamConsts.ExamQuestionOptionClickEventType.Unselect,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                        };

                        labelItem.ButtonClick += buttonMatchingOptions_Clicked;
                        paneItem.Children.Add(labelItem);
                        labelItem.labelChoiceOrder.IsVisible = true;
                        labelItem.labelChoiceOrder.Text = XamExtensions.GetAlphabeticalOrder(i);

                        Button buttonSelectItem = new Button
                        {
                            ClassId = option.OptionId.ToString(),
                            CornerRadius = 24,
                            BackgroundColor = Color.White,
                            BorderWidth = 0,
                            ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Top, 4),
                            Image = "three_dots_icon.png",
                            WidthRequest = 48,
                            HeightRequest = 48,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.End
                        };

                        buttonSelectItem.Clicked += buttonMatchingOptions_Clicked;

                        paneItem.Children.Add(buttonSelectItem);

                        stackOptions.Children.Add(paneItem);


                    }
                    break;
                // Sorting views are built by CallReorder, with 24 units of right padding.
                case QuestionTypes.Sorting:
                case QuestionTypes.AdaptiveSort:

                    stackOptions.Padding = new Thickness(0, 0, 24, 0);
                    CallReorder();

                    break;
            }


            // Loading never counts as a change, so the flag starts clean for the new question.
            AnswerChanged = false;
            FocusOnQuestionIndex();
            loadingIndicator1.ShowIndicator = false;
            SecondsElapsed = SecondsElapsedOnProcessStarted;
            // Only the first load starts the countdown, after the first question is on screen.
            if (isFirstLoad)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// Copies the texts typed into the blanks on the screen into the current question's options.
        /// </summary>
        void TakeFillBlankAnswers()
        {
            // Reads the question at questionIndex, which is still the one on screen when
            // LoadQuestion calls this first.
            SelectedQuestion = examDto.Questions[questionIndex];
            if (SelectedQuestion.QuestionType == QuestionTypes.AdaptiveFillBlanks || SelectedQuestion.QuestionType == QuestionTypes.FillBlanks)
            {
                for (int i = 0; i < stackOptions.Children.Count; i++)
                {
                    if (stackOptions.Children[i] is QuestionOptionFillBlankView)
                    {
                        // The view's order is 1-based, so blank 2 writes to Options[1].
                        int optionOrder = Convert.ToInt32((stackOptions.Children[i] as QuestionOptionFillBlankView).ParamOptionOrder);
                        // Views without an entry named entryUserAnswer are skipped.
                        CustomEntry answerText = (stackOptions.Children[i] as QuestionOptionFillBlankView).FindByName<CustomEntry>("entryUserAnswer");
                        if (answerText != null)
                        {
                            // Only differing texts count, so revisiting a question without typing
                            // does not trigger a save.
                            if (answerText.Text != SelectedQuestion.Options[optionOrder - 1].AnswerText)
                            {
                                AnswerChanged = true;
                                SelectedQuestion.Options[optionOrder - 1].AnswerText = answerText.Text;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static, so its value is shared by every ExamPage instance and outlives the page.
        /// </summary>
        static string matchingSelectedOptionID = "";

        /// <summary>
        /// Cleared on each question load together with itemDropped.
        /// </summary>
        string itemDragged;
        string itemDropped;
        int spaceHolderCount;

    }
}
