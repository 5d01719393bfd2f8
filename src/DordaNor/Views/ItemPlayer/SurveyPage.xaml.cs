/*
 * Shows a survey one question at a time and sends the answers when the user finishes. The
 * constructor stores the ids and starts loading the survey detail from SurveyController; the
 * information text appears first, and the approve button switches to the question panel, builds
 * numbered index buttons and loads the first question. Every move between questions goes through
 * LoadQuestion, which first writes the editor's text back into the current question and then
 * either shows the new question or, past the last one, asks for confirmation before FinishSurvey.
 * onSurveyDto, questionIndex and SelectedQuestion are shared by all handlers, so the survey must
 * be loaded before any question method runs.
 */
using DordaNor.libs.EnvController;
using DordaNor.Localization;
using DordaNor.Models.Dto;
using Flurl.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DordaNor.libs.Extensions;
using DordaNor.Models.Surveys;
using static DordaNor.libs.EnvController.EnvConsts;
using static DordaNor.libs.Extensions.XamExtensions;
using DordaNor.Models.Dto.SurveyDto;
using DordaNor.Models.Exams;
using static DordaNor.Models.Exams.ExamConsts;

namespace DordaNor.Views.ItemPlayer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyPage : BaseContentPage
    {
        /// <summary>
        /// Ids passed to the constructor and used to load the detail; the send later uses the ids
        /// held in the loaded onSurveyDto instead.
        /// </summary>
        long SurveyId;
        long AssignmentId;

        /// <summary>
        /// The training participant item is updated after a successful send only when both of these
        /// are set; if either is null that call is skipped.
        /// </summary>
        long? TrainingId;
        long? TrainingItemId;

        /// <summary>
        /// Loaded survey, null until a load succeeds. Its option objects also hold the user's
        /// selections and typed text, which is how answers survive moving between questions.
        /// </summary>
        OnSurveyDto onSurveyDto;

        /// <summary>
        /// Handler for dialog1 button clicks. The end-of-survey confirmation in LoadQuestion
        /// assigns a new one that removes itself after one click, and the same field is passed to
        /// ShowCustomDialog.
        /// </summary>
        EventHandler ehandler1;
        public int testID;
        /// <summary>
        /// Tab of the main page that GoToListPage reopens when the user leaves the survey.
        /// </summary>
        AppPage ListPageType;

        /// <summary>
        /// Zero-based index of the question on screen. LoadQuestion saves the editor text into this
        /// question before changing the index.
        /// </summary>
        int questionIndex;
        OnSurveyQuestionDto SelectedQuestion;

        /// <summary>
        /// Reset to false on every question load and set to true by option taps.
        /// </summary>
        bool AnswerChanged = false;

        /// <summary>
        /// Start time sent with the answers. It is set only when the first question is shown, so a
        /// survey that never shows a question keeps the default value.
        /// </summary>
        DateTime SurveyStartDatetimeUTC;

        /// <summary>
        /// The list page type goes both to this page, for GoToListPage, and to the finished
        /// control, for its own return.
        /// </summary>
        public SurveyPage(long _assignmentId, long _surveyId, string _surveyName, AppPage _listPageType, long? _trainingId = null, long? _trainingItemId = null)
        {
            InitializeComponent();

            AssignmentId = _assignmentId;
            SurveyId = _surveyId;
            Title = _surveyName;
            ListPageType = _listPageType;
            TrainingId = _trainingId;
            TrainingItemId = _trainingItemId;

            titleText.Text = Title;

            this.controlItemFinished.ItemType = TrainingItemType.Survey;
            this.controlItemFinished.ReturnToListPageType = _listPageType;

            // Not awaited, so the page appears while the request runs.
            LoadSurveyData();
        }

        /// <summary>
        /// The detail request runs on a worker thread, and the method resumes on the caller's
        /// context for the UI updates. On failure the dialog offers retry, which reloads, or close,
        /// which only hides the indicator and leaves onSurveyDto null.
        /// </summary>
        async void LoadSurveyData()
        {
            loadingIndicator1.ShowIndicator = true;
            webviewInformationText.Source = null;

            var Response = await Task.Run(() => SurveyController.GetSurveyDetail(SurveyId, AssignmentId));

            if (Response.success)
            {
                onSurveyDto = Response.result;
                webviewInformationText.Source = Response.result.InformationText.ToHtmlWebViewSource();
                // Title takes the loaded name, but titleText keeps the name passed to the
                // constructor.
                Title = Response.result.Name;
                labelTotalQuestionCount.Text = Response.result.Questions.Count.ToString();
            }
            else
            {
                // error            
                XamExtensions.ShowCustomDialog(dialog1, ehandler1,
                                     MobileResource.Uyari,
                                     $"{MobileResource.VerilerYuklenirkenHataOlustu}{Response.error.message}",
                                     MobileResource.TekrarDene,
                                     "",
                                     MobileResource.Kapat,
                                    DialogSurveyDataConfirmButton_Click,
                                    DialogSurveyDataCancelButton_Click);
            }
            // Runs after either branch, so the indicator is also hidden while the error dialog is
            // open.
            loadingIndicator1.ShowIndicator = false;
        }

        /// <summary>
        /// Shows the indicator again and reloads. LoadSurveyData hides the indicator at its end.
        /// </summary>
        public void DialogSurveyDataConfirmButton_Click()
        {
            loadingIndicator1.ShowIndicator = true;

            LoadSurveyData();
        }

        public void DialogSurveyDataCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }

        void ButtonCancel_Clicked(object sender, EventArgs e)
        {
            GoToListPage();
        }

        /// <summary>
        /// Shows the indicator, which StartSurvey, LoadQuestion or a new load hides again. The bool
        /// that StartSurvey returns is not used here.
        /// </summary>
        async void ButtonApprove_Clicked(object sender, EventArgs e)
        {
            loadingIndicator1.ShowIndicator = true;

            StartSurvey();
        }


        #region Sorulari Hazirla

        /// <summary>
        /// Without the survey's data (its load failed and the dialog was closed) the load is tried
        /// again and the panel stays closed. A survey without questions opens the panel, loads no
        /// question and still returns true.
        /// </summary>
        bool StartSurvey()
        {
            if (onSurveyDto == null)
            {
                LoadSurveyData();
                return false;
            }
            stackSurveyQuestion.IsVisible = true;
            stackInformationText.IsVisible = false;

            if (onSurveyDto != null)
            {
                // An assignment id of zero or below takes the same path as an empty survey: the
                // panel is open but has no index buttons.
                if (onSurveyDto.AssignmentId > 0
                    && onSurveyDto.Questions.Count > 0)
                {

                    // The index buttons must exist before LoadQuestion, because it resizes and
                    // recolours them.
                    AddSubQuestionIndexButtons();
                    LoadQuestion(0, true);


                    // The DateTime(long) constructor keeps the UTC ticks but gives the value an
                    // Unspecified kind.
                    SurveyStartDatetimeUTC = new DateTime(DateTime.UtcNow.Ticks);

                    return true;
                }
            }

            loadingIndicator1.ShowIndicator = false;
            return true;
        }

        /// <summary>
        /// Saving comes before the range check, so text typed on the current question is kept even
        /// when the index is not moved. Example with 5 questions on index 4: Next calls
        /// LoadQuestion(5), the editor text is stored on question 4, and because 5 &gt; 4 the
        /// confirmation dialog opens while the index stays 4. An index below zero also saves the
        /// text, then returns without showing anything.
        /// </summary>
        void LoadQuestion(int newQuestionIndex,bool isFirstLoad=false)
        {
            if(isFirstLoad)
                AnswerChanged = false;
            // A survey without questions has no question to keep or show.
            if (onSurveyDto.Questions.Count == 0)
                return;

            // Reads questionIndex, the question being left, not the new index.
            SelectedQuestion = onSurveyDto.Questions[questionIndex];
            if (SelectedQuestion.QuestionType == SurveyQuestionTypes.OpenEndedQuestion)
            {
                // An open-ended answer is stored in the first option's AnswerText. For choice
                // questions the text goes to the first option flagged IsOther, whether that option
                // is selected or not.
                onSurveyDto.Questions[questionIndex].Options.FirstOrDefault().AnswerText = editorUserAnswerInputText.Text;
            }
            else if (onSurveyDto.Questions[questionIndex].Options.Where(a => a.IsOther == true).Any())
            {
                onSurveyDto.Questions[questionIndex].Options.Where(a => a.IsOther == true).FirstOrDefault().AnswerText = editorUserAnswerInputText.Text;
            }

            if (newQuestionIndex < 0 || newQuestionIndex > onSurveyDto.Questions.Count - 1)
            {
                //End

                if (newQuestionIndex > onSurveyDto.Questions.Count - 1)
                {
                    loadingIndicator1.ShowIndicator = false;
                    
                    dialog1.ParamConfirmCancelButtonText = MobileResource.Iptal;
                    dialog1.ParamConfirmOKButtonText = MobileResource.AnketiGonder;
                    dialog1.ParamPopupMessage = MobileResource.SonSorudasiniz_AnketiBitirmekIstermisiniz_;
                    dialog1.IsVisible = true;

                    // The clicked button's CommandParameter is read as a
                    // DialogAndConfirmButtonType. OK hides the dialog and sends the answers,
                    // Cancel only hides it and stays on the last question, and after any click the
                    // handler unsubscribes itself.
                    ehandler1 = (object sender, EventArgs e) =>
                    {
                        switch ((DialogAndConfirmButtonType)Convert.ToInt32((sender as Button).CommandParameter))
                        {
                            case DialogAndConfirmButtonType.ConfirmOK:
                                dialog1.IsVisible = false;

                                FinishSurvey();
                                break;
                            case DialogAndConfirmButtonType.ConfirmCancel:
                                dialog1.IsVisible = false;
                                break;
                            case DialogAndConfirmButtonType.DialogOK:
                                break;
                        }
                        dialog1.ButtonClick -= ehandler1;
                    };
                    dialog1.ButtonClick += ehandler1;
                }
                return;
            }
            // From here the index is in range, and SelectedQuestion is read again for the new
            // question.
            questionIndex = newQuestionIndex;
            SelectedQuestion = onSurveyDto.Questions[questionIndex];

            loadingIndicator1.ShowIndicator = true;

            labelQuestionText.Text = SelectedQuestion.Text.StripHTML();
            labelQuestionIndex.Text = (questionIndex + 1).ToString();

            ChangeSubQuestionIndexButtonsColors();

            // The answer area is rebuilt from the model each time, and the editor is emptied so it
            // does not carry the previous question's text.
            frameUserAnswerInputText.IsVisible = false;
            stackOptions.Children.Clear();
            editorUserAnswerInputText.Text = "";

            if (SelectedQuestion.QuestionType == SurveyQuestionTypes.OpenEndedQuestion)
            {
                frameUserAnswerInputText.IsVisible = true;
                // An open-ended question gets back the text stored in its first option.
                editorUserAnswerInputText.Text = SelectedQuestion.Options.FirstOrDefault().AnswerText;
            }
            else
            {
                for (int i = 0; i < SelectedQuestion.Options.Count; i++)
                {
                    var item = SelectedQuestion.Options[i];
                    // ClassId holds the option id as text; OptionSelected_ButtonClick parses it
                    // back to find the model option. The ticked state is drawn from
                    // OptionSelected.
                    var cell = new DordaNor.Controls.ExamControls.QuestionOptionView
                    {
                        ParamOptionText = item.OptionText,
                        ParamSelectCellType = item.OptionSelected ? ExamQuestionOptionClickEventType.SelectAndTickCell : ExamQuestionOptionClickEventType.Unselect,
                        ClassId = item.OptionId.ToString()
                    };
                    cell.ButtonClick += OptionSelected_ButtonClick;
                    stackOptions.Children.Add(cell);
                    cell.labelChoiceOrder.IsVisible = true;
                    cell.labelChoiceOrder.Text = GetAlphabeticalOrder(i);

                    // The editor is shown only for a selected "other" option, filled with that
                    // option's stored text.
                    if (item.IsOther)
                    {
                        if (item.OptionSelected)
                        {
                            frameUserAnswerInputText.IsVisible = true;
                            editorUserAnswerInputText.Text = item.AnswerText;
                        }
                    }
                }
            }

            AnswerChanged = false;
            loadingIndicator1.ShowIndicator = false;
        }

        /// <summary>
        /// A ClassId that does not parse, or parses to zero or less, is ignored, and so is an id
        /// not found in SelectedQuestion. For single selection every cell and option is cleared
        /// first, so tappedOption.OptionSelected is then false and the select branch always runs:
        /// tapping the already chosen option keeps it chosen.
        /// </summary>
        void OptionSelected_ButtonClick(object sender, EventArgs e)
        {
            var sended = (sender as DordaNor.Controls.ExamControls.QuestionOptionView);
            long tappedOptionId = 0;
            long.TryParse(sended.ClassId, out tappedOptionId);

            if (tappedOptionId > 0)
            {
                AnswerChanged = true;

                var tappedOption = SelectedQuestion.Options.FirstOrDefault(a => a.OptionId == tappedOptionId);
                if (tappedOption == null)
                    return;

                switch (SelectedQuestion.QuestionType)
                {
                    case SurveyQuestionTypes.MultipleChoiseOneSelection:

                        foreach (var child in stackOptions.Children)
                        {
                            if (child is DordaNor.Controls.ExamControls.QuestionOptionView)
                            {
                                (child as DordaNor.Controls.ExamControls.QuestionOptionView).ParamSelectCellType = ExamQuestionOptionClickEventType.Unselect;
                            }
                        }

                        SelectedQuestion.Options.ForEach(x => x.OptionSelected = false);


                        break;
                    case SurveyQuestionTypes.MultipleChoiseMultipleSelection:
                        break;
                    case SurveyQuestionTypes.OpenEndedQuestion:
                        break;
                    default:
                        break;
                }

                // In the deselect branch, the non-multiple path is reached only by question types
                // other than the two choice types, because single selection was cleared above.
                if (tappedOption.OptionSelected)
                {
                    if (SelectedQuestion.QuestionType == SurveyQuestionTypes.MultipleChoiseMultipleSelection)
                    {
                        // Multiple selection unticks just this option. The editor is hidden only
                        // when the option is "other", and its text is left in place.
                        tappedOption.OptionSelected = false;
                        sended.ParamSelectCellType = ExamQuestionOptionClickEventType.Unselect;

                        if (tappedOption.IsOther)
                        {
                            frameUserAnswerInputText.IsVisible = false;
                        }
                    }
                    else
                    {
                        tappedOption.OptionSelected = false;
                        sended.ParamSelectCellType = ExamQuestionOptionClickEventType.Unselect;
 
                        frameUserAnswerInputText.IsVisible = false;

                        return;
                    }
                }
                else
                {
                    if (SelectedQuestion.QuestionType == SurveyQuestionTypes.MultipleChoiseMultipleSelection)
                    {
                        sended.ParamSelectCellType = ExamQuestionOptionClickEventType.SelectAndTickCell;
                        tappedOption.OptionSelected = true;

                        // The current editor text is copied into the tapped option, including
                        // options that are not "other". For an "other" option the editor is then
                        // refilled with that same text and shown. Example: the user typed "abc"
                        // and ticks "other", so that option's AnswerText becomes "abc".
                        tappedOption.AnswerText = editorUserAnswerInputText.Text;

                        if(tappedOption.IsOther)
                        {
                            editorUserAnswerInputText.Text = tappedOption.AnswerText;
                            frameUserAnswerInputText.IsVisible = true;
                        }
                    }
                    else
                    {
                        sended.ParamSelectCellType = ExamQuestionOptionClickEventType.SelectAndTickCell;
                        tappedOption.OptionSelected = true;

                        tappedOption.AnswerText = editorUserAnswerInputText.Text;

                        if (tappedOption.IsOther)
                        {
                            editorUserAnswerInputText.Text = tappedOption.AnswerText;
                            frameUserAnswerInputText.IsVisible = true;
                        }
                        else
                        {
                            // A single-selection pick of a normal option hides the editor, but the
                            // text stays in the editor.
                            frameUserAnswerInputText.IsVisible = false;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same selection rules to a list view item. The option is found again by
        /// OptionId in SelectedQuestion. Deselecting clears and hides the editor, and selecting an
        /// "other" option shows it. Single selection clears all options first, so a tap always
        /// selects.
        /// </summary>
        private void ListViewChoices_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            AnswerChanged = true;

            OnSurveyQuestionOptionDto tappedOption = e.SelectedItem as OnSurveyQuestionOptionDto;

            if (tappedOption == null)
                return;

            switch (SelectedQuestion.QuestionType)
            {
                case SurveyQuestionTypes.MultipleChoiseOneSelection:
                    SelectedQuestion.Options.ForEach(x => x.OptionSelected = false);
                    break;
                case SurveyQuestionTypes.MultipleChoiseMultipleSelection:
                    break;
                case SurveyQuestionTypes.OpenEndedQuestion:
                    break;
                default:
                    break;
            }

            OnSurveyQuestionOptionDto option = SelectedQuestion.Options.FirstOrDefault(a => a.OptionId == tappedOption.OptionId);
            if (option.OptionSelected)
            {
                option.OptionSelected = false;
                frameUserAnswerInputText.IsVisible = false;
                editorUserAnswerInputText.Text = "";
            }
            else
            {
                option.OptionSelected = true;
                if (option.IsOther)
                {
                    frameUserAnswerInputText.IsVisible = true;
                }
            }
        }

        #endregion

        #region Soru Indeksleri

        /// <summary>
        /// Appends one button per question, labelled with its one-based number.
        /// B_QuestionIndex_Clicked and ChangeSubQuestionIndexButtonsColors parse that label back
        /// into an index, so the text must stay numeric.
        /// </summary>
        void AddSubQuestionIndexButtons()
        {
            if (onSurveyDto.Questions != null)
            {
                for (int i = 0; i < onSurveyDto.Questions.Count; i++)
                {
                    var questionButton = new Button
                    {
                        Text = (i + 1).ToString(),
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 12,
                        TextColor = Color.FromHex("#2A1E5E"),
                        BorderColor = Color.FromHex("#C8C8D3"),
                        BorderWidth = 1,
                        WidthRequest = 30,
                        HeightRequest = 30,
                        BackgroundColor = Color.White,
                        Style = (Style)Application.Current.Resources["buttonStyle"],
                        Margin = new Thickness(0,0,0,0),
                        Padding = new Thickness(0,0,0,0)
                    };
                    questionButton.Clicked += B_QuestionIndex_Clicked;
                    stackQuestionButtonsWithNumbers.Children.Add(questionButton);
                }
            }
        }

        /// <summary>
        /// If reading the label throws, tappedIndex stays 0 and the first question loads. The jump
        /// goes through LoadQuestion, so the current text is saved first.
        /// </summary>
        void B_QuestionIndex_Clicked(object sender, EventArgs e)
        {
            int tappedIndex = 0;
            try
            {
                tappedIndex = Convert.ToInt32((sender as Button).Text) - 1;
            }
            catch
            {
            }

            LoadQuestion(tappedIndex);
        }

        /// <summary>
        /// Shows a window of three index buttons around the current question. Example with 5
        /// questions: index 0 shows numbers 1–3, index 2 starts at 1 and shows 2–4, and the last
        /// index 4 starts at 5 − 3 = 2 and shows 3–5. The current button is drawn at 40 with font
        /// 16 and the others at 30 with font 10.
        /// </summary>
        void ChangeSubQuestionIndexButtonsColors()
        {
            int firstVisibleSubQuestionButtonIndex = 0;
            if (questionIndex > 0)
            {
                firstVisibleSubQuestionButtonIndex = questionIndex - 1;
            }
            // This check comes after the previous one, so on the last question it overrides the
            // start set there.
            if (questionIndex == onSurveyDto.Questions.Count - 1)
            {
                firstVisibleSubQuestionButtonIndex = onSurveyDto.Questions.Count - 3;
            }

            for (int i = 0; i < stackQuestionButtonsWithNumbers.Children.Count; i++)
            {
                if (stackQuestionButtonsWithNumbers.Children[i] is Button)
                {
                    //Show or Hide
                    if (i >= firstVisibleSubQuestionButtonIndex && i < firstVisibleSubQuestionButtonIndex + 3)
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).IsVisible = true;
                    else
                        (stackQuestionButtonsWithNumbers.Children[i] as Button).IsVisible = false;

                    int currentQueationButtonIndex = Convert.ToInt32((stackQuestionButtonsWithNumbers.Children[i] as Button).Text) - 1;

                    if (currentQueationButtonIndex == questionIndex)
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

                    //Change BG Color
                    if (onSurveyDto.Questions[currentQueationButtonIndex].Options.Where(a=>a.OptionSelected || !string.IsNullOrEmpty(a.AnswerText)).Count()>0)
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

        #endregion

        #region Cevap ve Ilerleme

        /// <summary>
        /// Past the last question, LoadQuestion opens the send confirmation instead of moving.
        /// </summary>
        void ButtonNextQuestion_Clicked(object sender, EventArgs e)
        {
            LoadQuestion(questionIndex + 1);
        }


        /// <summary>
        /// On the first question this only saves the editor text, because index −1 is out of range.
        /// </summary>
        void ButtonPreviousQuestion_Clicked(object sender, EventArgs e)
        {  
            LoadQuestion(questionIndex - 1);
        }

        /// <summary>
        /// Builds one SurveyAnswerDto per question, in the order of the questions, from each
        /// question's UserAnswerText. It sends them with the ids of the loaded survey and the start
        /// time. On failure the dialog offers retry, which sends everything again, or a return to
        /// the list page.
        /// </summary>
        async void FinishSurvey()
        {
            loadingIndicator1.ShowIndicator = true;



            var answers = new List<SurveyAnswerDto>();
            foreach (var item in onSurveyDto.Questions)
            {
                answers.Add(
                    new SurveyAnswerDto
                    {
                        Answer = item.UserAnswerText,
                        QuestionId = item.Id
                    });
            }

            var Response = await SurveyController.SendSurveyAnswers(answers, onSurveyDto.SurveyId, onSurveyDto.AssignmentId, SurveyStartDatetimeUTC);


            loadingIndicator1.ShowIndicator = false;
            if (Response.success)
            {
                if (TrainingId.HasValue && TrainingItemId.HasValue)
                {
                    // Awaited before the panels switch, so the finished panel appears only after
                    // this call completes.
                    await TrainingController.TrainingParticipantItemChangeSet((long)TrainingId, (long)TrainingItemId);
                }

                // The question panel is swapped for the finished control, which handles the way
                // back to the list.
                stackSurveyQuestion.IsVisible = false;
                stackItemFinished.IsVisible = true;
            }
            else
            {
                XamExtensions.ShowCustomDialog(dialog1, ehandler1,
                                   MobileResource.Uyari,
                                   MobileResource.SonuclarinizGonderilirkenHataOlustu,
                                   MobileResource.TekrarDene,
                                   "",
                                   MobileResource.Anketlerim,
                                    DialogFinishSurveyConfirmButton_Click,
                                    DialogFinishSurveyCancelButton_Click);
            }
            loadingIndicator1.ShowIndicator = false;
        }

        public void DialogFinishSurveyConfirmButton_Click()
        {
            loadingIndicator1.ShowIndicator = true;

            FinishSurvey();
        }

        public void DialogFinishSurveyCancelButton_Click()
        {
            GoToListPage();
        }

        /// <summary>
        /// Replaces the application's main page with a new navigation page holding the tabbed page
        /// opened on ListPageType, so this page is not kept behind it.
        /// </summary>
        void GoToListPage()
        {
            Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new MainPageCustomTabbedPage(ListPageType));
        }

        void ButtonFinishSurvey_Clicked(object sender, EventArgs e)
        {
            // The exit button sends the answers directly, without the confirmation shown after the
            // last question. The text typed on the current question is kept first: an index below
            // zero saves it and stays.
            LoadQuestion(-1);
            FinishSurvey();
        }

        #endregion
    }
}
