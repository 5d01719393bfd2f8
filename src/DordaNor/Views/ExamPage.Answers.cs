/*
 * Handles answer input on the exam page for matching, ordering and choice questions, sends the
 * current answer to the server, and builds the strip of numbered question buttons. Matching works
 * in two steps: tapping a left-hand option stores its id in matchingSelectedOptionID and opens a
 * popup of targets, and tapping a target writes that target's id into the stored option's
 * AnswerText. Ordering questions keep their order in each option's ShowingOrder. A drag end works
 * out the slot where the item was dropped and calls CallReorder, which renumbers the options and
 * rebuilds every draggable row from them. Each handler that changes an answer sets AnswerChanged.
 * SaveAnswer works on examDto.Questions[questionIndex], not on SelectedQuestion.
 */
using DordaNor.Controls.ExamControls;
using DordaNor.libs;
using DordaNor.libs.CustomControls.DragDropItems;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using DordaNor.Models.Exams;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DordaNor.Models.Exams.ExamConsts;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Views
{
    public partial class ExamPage : BaseContentPage
    {
        #region MatchingOption
        /// <summary>
        /// Opens the matching popup for the tapped left-hand option. The popup's rows are rebuilt
        /// from SelectedQuestion.Options on every open, so they always show the current pairings.
        /// </summary>
        private void buttonMatchingOptions_Clicked(object sender, EventArgs e)
        {
            // Shared with buttonOptionMatching_Clicked, which uses it to know which option the
            // next tapped target belongs to, so this handler must run first.
            matchingSelectedOptionID = (sender as View).ClassId;
            OnExamQuestionOptionDto selectedOption = SelectedQuestion.Options.FirstOrDefault(a => a.OptionId.ToString() == matchingSelectedOptionID);
            if (selectedOption != null)
            {
                // Display numbers start at 1 and follow MatchingOrder, not OptionId.
                int listOpt = 0;
                stackMatchingOptions.Children.Clear();
                foreach (var item in SelectedQuestion.Options.OrderBy(a => a.MatchingOrder))
                {
                    QuestionOptionView optionView = new QuestionOptionView()
                    {
                        ParamOptionText = item.MatchingText,
                        ClassId = item.OptionId.ToString()
                    };
                    optionView.labelChoiceOrder.IsVisible = true;
                    optionView.labelChoiceOrder.Text = (listOpt + 1).ToString();
                    listOpt++;
                    // A target already paired with the option being edited is shown ticked. A
                    // target paired with some other option is only highlighted. For example, if
                    // option 5 has AnswerText "12" and option 6 has AnswerText "13", opening
                    // option 5 ticks target 12 and highlights target 13.
                    if (selectedOption.AnswerText == item.OptionId.ToString())
                    {
                        optionView.ParamSelectCellType = ExamQuestionOptionClickEventType.SelectAndTickCell;

                    }
                    else if (SelectedQuestion.Options.Where(a => a.AnswerText == item.OptionId.ToString()).Count() > 0)
                    {
                        optionView.ParamSelectCellType = ExamQuestionOptionClickEventType.SelectCell;
                    }
                    // The row's ClassId is the target's option id, and
                    // buttonOptionMatching_Clicked stores that id as the answer.
                    optionView.ButtonClick += buttonOptionMatching_Clicked;
                    stackMatchingOptions.Children.Add(optionView);
                }
            }
            // The close button is created and added after the rows, so it sits at the bottom of
            // the popup.
            Button _closeButton = new Button()
            {
                Text = MobileResource.Kapat, CornerRadius = 8,
                VerticalOptions=LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["buttonStyle"],
                BorderColor = (Color)Application.Current.Resources["AppBorderColorLight"],
                Margin= new Thickness(0,16,0,0),
                Padding = new Thickness(0)
            };
            _closeButton.Clicked += BtnMatchingClose_Clicked;
            stackMatchingOptions.Children.Add(_closeButton);
            frameMatchingOptionContainer.IsVisible = true;
        }

        /// <summary>
        /// Records the tapped target as the answer of the option stored by
        /// buttonMatchingOptions_Clicked, marks that option's row on the page, and closes the
        /// popup.
        /// </summary>
        private void buttonOptionMatching_Clicked(object sender, EventArgs e)
        {
            AnswerChanged = true;
            var classId = (sender as QuestionOptionView).ClassId;

            var selectedOption = SelectedQuestion.Options.FirstOrDefault(a => a.OptionId.ToString() == matchingSelectedOptionID);
            {
                // Picking a different target replaces the earlier pairing, because AnswerText
                // holds only one target id.
                if (selectedOption != null) selectedOption.AnswerText = classId;
            }
            // Only the page child whose ClassId equals the edited option's id is changed. That
            // child is cast to StackLayout, and each QuestionOptionView inside it is set to the
            // selected look.
            foreach (var selectedMatchingSet in stackOptions.Children)
            {
                if (selectedMatchingSet.ClassId == matchingSelectedOptionID)
                {
                    foreach (var item in (selectedMatchingSet as StackLayout).Children)
                    {
                        if (item is QuestionOptionView)
                        {
                            (item as QuestionOptionView).ParamSelectCellType = ExamQuestionOptionClickEventType.SelectCell;

                        }
                    }

                }
            }
            frameMatchingOptionContainer.IsVisible = false;
        }
        private void BtnMatchingClose_Clicked(object sender, EventArgs e)
        {
            frameMatchingOptionContainer.IsVisible = false;
        }
        #endregion

        #region OrderingQuestion Operations

        /// <summary>
        /// Both ids are cleared at drag start, so CallReorder sees no move unless DragEnd fills
        /// them.
        /// </summary>
        private void DragView1_DragStart(object sender, EventArgs e)
        {
            itemDragged = "";
            itemDropped = "";
        }

        /// <summary>
        /// Maps the release point of a dragged row to the row it landed on, then reorders.
        /// NewYValue is compared with the Y and Height of the other rows inside stackOptions.
        /// </summary>
        private void DragView1_DragEnd(object sender, EventArgs e)
        {
            var draggableView = sender as DraggableView;
            var newYValue = draggableView.NewYValue;
            itemDragged = draggableView.ClassId;
            // itemDropped starts as the dragged item itself, so a release outside every slot
            // counts as no move.
            itemDropped = draggableView.ClassId;
            double slotBottom = 0;
            double slotTop = 0;
            // Only DraggableView children count as slots, so any other children of stackOptions
            // are skipped.
            var childrenWithoutSpaceHolders = stackOptions.Children.Where(a => a is DraggableView).ToList();
            for (int i = 0; i < childrenWithoutSpaceHolders.Count; i++)
            {
                // The first slot runs from 0 to the bottom of the first row. A middle slot runs
                // from the bottom of the row above to the bottom of its own row. The last slot
                // covers only its own row. For example, with rows 50 tall at Y 0, 50 and 100, the
                // slots are 0–50, 50–100 and 100–150.
                if (i == 0)
                {
                    slotTop = 0;
                    slotBottom = slotTop + childrenWithoutSpaceHolders[i].Height;
                }
                else if (childrenWithoutSpaceHolders.Count > (i + 1))
                {
                    slotTop = childrenWithoutSpaceHolders[i - 1].Y + childrenWithoutSpaceHolders[i - 1].Height;
                    slotBottom = childrenWithoutSpaceHolders[i].Y + childrenWithoutSpaceHolders[i].Height;
                }
                else
                {
                    slotTop = childrenWithoutSpaceHolders[i].Y;
                    slotBottom = slotTop + childrenWithoutSpaceHolders[i].Height;
                }
                // Bounds are inclusive, so a point on a shared edge goes to the earlier slot
                // because of the break.
                if (newYValue >= slotTop && newYValue <= slotBottom)
                {
                    itemDropped = childrenWithoutSpaceHolders[i].ClassId;
                    break;
                }
            }
            CallReorder();
        }
        /// <summary>
        /// Clears the ordering list, applies a pending move to ShowingOrder, and then rebuilds all
        /// rows sorted by ShowingOrder.
        /// </summary>
        void CallReorder()
        {
            stackOptions.Children.Clear();
            // With no drag, or a drop onto the item's own slot, the rows are only redrawn.
            if (!String.IsNullOrEmpty(itemDragged) && !String.IsNullOrEmpty(itemDropped) && itemDragged!=itemDropped)
            {
                AnswerChanged = true;
                // Both ids come from rows built from SelectedQuestion.Options, so these lookups
                // expect to find a match.
                int shownDraggedOrder = SelectedQuestion.Options.FirstOrDefault(a => a.OptionId.ToString() == itemDragged).ShowingOrder;
                int shownDroppedOrder = SelectedQuestion.Options.FirstOrDefault(a => a.OptionId.ToString() == itemDropped).ShowingOrder;
                // Moving up: the dragged item takes the target's order, and every other item at or
                // below that position is renumbered upward in sequence. For example, with A1 B2 C3
                // D4, dragging D onto B gives D2, B3, C4, and A keeps 1.
                if (shownDraggedOrder > shownDroppedOrder)
                {
                    SelectedQuestion.Options.FirstOrDefault(a => a.OptionId.ToString() == itemDragged).ShowingOrder = shownDroppedOrder;
                    foreach (var item in SelectedQuestion.Options.Where(a => a.ShowingOrder >= shownDroppedOrder && a.OptionId.ToString() != itemDragged).OrderBy(a => a.ShowingOrder))
                    {
                        shownDroppedOrder = shownDroppedOrder + 1;
                        item.ShowingOrder = shownDroppedOrder;
                    }
                }
                else
                {
                    // Moving down: the dragged item takes the target's order, and every other item
                    // up to that order is renumbered from 1. For example, with A1 B2 C3 D4,
                    // dragging A onto C gives B1, C2, A3, and D keeps 4.
                    SelectedQuestion.Options.FirstOrDefault(a => a.OptionId.ToString() == itemDragged).ShowingOrder = shownDroppedOrder;
                    int newOrder = 0;
                    // OrderBy takes the matching items before the loop starts, so changing
                    // ShowingOrder inside the loop does not change which items are visited.
                    foreach (var item in SelectedQuestion.Options.Where(a => a.ShowingOrder <= shownDroppedOrder && a.OptionId.ToString() != itemDragged).OrderBy(a => a.ShowingOrder))
                    {
                        newOrder++;
                        item.ShowingOrder = newOrder;
                    }
                }
            }
            
            // New views get fresh DragStart and DragEnd handlers. The old views were removed by
            // the Clear above.
            foreach (var item in SelectedQuestion.Options.OrderBy(a => a.ShowingOrder))
            {
                DraggableView view = new DraggableView()
                {
                    DragMode = DragMode.Touch,
                    DragDirection = DragDirectionType.Vertical,
                    ClassId = item.OptionId.ToString(),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MustInParent = true,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0)
                };
                view.DragStart += DragView1_DragStart;
                view.DragEnd += DragView1_DragEnd;

                // The border frame and the three-column grid share cell 0,0, so the frame draws
                // behind the content. The columns hold the order badge, the option text and the
                // move icon.
                Grid parentGrid = new Grid();
                Frame borderFrame = new Frame()
                {
                    CornerRadius = 8,                    
                    VerticalOptions= LayoutOptions.FillAndExpand,
                    HorizontalOptions= LayoutOptions.FillAndExpand,
                    Style = (Style)Application.Current.Resources["frameForEntryBox"],
                    BorderColor=(Color)Application.Current.Resources["AppBorderColorLight"],
                    Padding=new Thickness(0)
                };
                Grid gridContainer = new Grid()
                {
                    Padding =new Thickness(0),
                    Margin = new Thickness(0),
                    ColumnSpacing=8,
                    ColumnDefinitions=new ColumnDefinitionCollection() 
                    {
                        new ColumnDefinition() { Width = new GridLength(32)},
                        new ColumnDefinition() { Width = new GridLength(1,GridUnitType.Star)},
                        new ColumnDefinition() { Width = new GridLength(32)},
                    }
                };
                BoxView blueBox = new BoxView() { 
                    BackgroundColor = Color.FromHex("#1e9ffd"), 
                    VerticalOptions = LayoutOptions.FillAndExpand, 
                    HorizontalOptions = LayoutOptions.FillAndExpand , 
                    Margin = new Thickness(0)  ,
                    CornerRadius =8
                };
                // A narrow bar on the right edge of the badge column, drawn with the rounded box.
                BoxView blueBoxLine = new BoxView() { 
                    BackgroundColor = Color.FromHex("#1e9ffd"), 
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0),
                    WidthRequest=8,
                                        
                };
                parentGrid.Children.Add(borderFrame,0,0);
                parentGrid.Children.Add(gridContainer, 0, 0);
                // The badge shows the item's current ShowingOrder, so the numbers update after
                // each reorder.
                Label orderLabel = new Label()
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Text= item.ShowingOrder.ToString(),
                    Margin=new Thickness(0),
                    Style = (Style)Application.Current.Resources["labelStyle"],
                    TextColor=Color.White,
                    FontSize= Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    FontAttributes=FontAttributes.Bold                    
                };
                gridContainer.Children.Add(blueBox, 0, 0);
                gridContainer.Children.Add(blueBoxLine, 0, 0);
                gridContainer.Children.Add(orderLabel, 0, 0);
                Label optionText = new Label()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text=item.OptionText,
                    Margin=new Thickness(0),
                    ClassId= view.ClassId,
                    Style = (Style)Application.Current.Resources["labelStyle"],
                    TextColor=Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };
                gridContainer.Children.Add(optionText, 1, 0);
                Image moveIcon = new Image() {                    
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = ImageSource.FromFile("move_tool_icon.png"),
                    WidthRequest=18
                };
                
                gridContainer.Children.Add(moveIcon, 2, 0);
                view.Content = parentGrid;

                stackOptions.Children.Add(view);
            }//end of foreach
        }

        #endregion OrderingQuestion Operations

        /// <summary>
        /// Toggles a choice option's OptionSelected flag and its look. For single-selection
        /// question types, every other option is cleared first.
        /// </summary>
        private void OptionSelected_ButtonClick(object sender, EventArgs e)
        {
            AnswerChanged = true;
            var optionView = sender as QuestionOptionView;

            long tappedOptionId = 0;
            // A ClassId that does not parse leaves the id at 0, and the tap is ignored.
            long.TryParse(optionView.ClassId, out tappedOptionId);
            if (tappedOptionId > 0)
            {

                var option = SelectedQuestion.Options.FirstOrDefault(a => a.OptionId == tappedOptionId);
                if (option == null) return;
                switch (SelectedQuestion.QuestionType)
                {
                    case EnvConsts.QuestionTypes.MultipleChoiseOneSelection:
                    case EnvConsts.QuestionTypes.AdaptiveMultipleChoiseOneSelection:
                        // All flags, including the tapped one's, are cleared here, so the toggle
                        // below always selects it. Tapping an option that is already selected
                        // keeps it selected.
                        SelectedQuestion.Options.ForEach(x => x.OptionSelected = false);
                        foreach (var item in this.stackOptions.Children)
                        {
                            if (item is QuestionOptionView)
                            {
                                (item as QuestionOptionView).ParamSelectCellType = ExamQuestionOptionClickEventType.Unselect;
                            }
                        }
                        break;
                    // Multiple-selection and the other listed types clear nothing, so a tap just
                    // flips that one option.
                    case EnvConsts.QuestionTypes.AdaptiveMultipleChoiseMultipleSelection:
                        break;
                    case EnvConsts.QuestionTypes.AdaptiveFillBlanks:
                        break;
                    case EnvConsts.QuestionTypes.Matching:
                        break;
                    case EnvConsts.QuestionTypes.Sorting:
                        break;
                    case EnvConsts.QuestionTypes.AdaptiveMatching:
                        break;
                    case EnvConsts.QuestionTypes.AdaptiveSort:
                        break;
                    default:
                        break;
                }

                if (option.OptionSelected == true)
                {
                    option.OptionSelected = false;
                    optionView.ParamSelectCellType = ExamQuestionOptionClickEventType.Unselect;
                }
                else
                {
                    option.OptionSelected = true;
                    optionView.ParamSelectCellType = ExamQuestionOptionClickEventType.SelectAndTickCell;
                }

            }
        }

        /// <summary>
        /// Sends the answer of the question at questionIndex and returns whether the server
        /// accepted it. Correctness is worked out on the device by comparing answer strings.
        /// </summary>
        async Task<bool> SaveAnswer()
        {
            // The question is read from examDto at questionIndex, not from SelectedQuestion.
            OnExamQuestionDto _selectedQuestion = examDto.Questions[questionIndex];
            Models.Dto.ExamDto.ExamAssignmentTakerEntryGivenAnswerInput input = new Models.Dto.ExamDto.ExamAssignmentTakerEntryGivenAnswerInput()
            {
                Answer = _selectedQuestion.UserAnswerText,
                ExamAssignmentTakerEntryId = examDto.EntryId,
                IsCorrect = false,
                IsEmpty = false,
                QuestionId = _selectedQuestion.Id,
                TenantId = AppSettings.TENANTID
            };
            // UserAnswerIsCorrect is set on the local question before the call, and it is not
            // undone if the call fails.
            _selectedQuestion.UserAnswerIsCorrect = false;
            if (String.IsNullOrEmpty(_selectedQuestion.UserAnswerText))
            {
                input.IsEmpty = true;
            }
            else
            {
                input.IsEmpty = false;
                // This is an exact, case-sensitive string comparison. For example, "a" does not
                // match "A".
                if (_selectedQuestion.UserAnswerText == _selectedQuestion.CorrectAnswerText)
                {
                    _selectedQuestion.UserAnswerIsCorrect = true;
                    input.IsCorrect = true;
                }
                else
                {
                    input.IsCorrect = false;
                }
            }
            // The UserAnswerSended flag is passed in, so the call knows whether this question has
            // been sent successfully before.
            var result = await ExamController.AddOrUpdateQuestionAnswer(input, _selectedQuestion.UserAnswerSended);
            if (result.success && result.result == true)
            {
                // The flag is set only after success, so after a failed call the next save passes
                // the same flag again.
                _selectedQuestion.UserAnswerSended = true;
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Fills the question number strip with one button per question. Transparent boxes the same
        /// size as the buttons are placed at both ends. Nothing is added when Questions is null.
        /// </summary>
        private void AddSubQuestionIndexButtons()
        {
            if (examDto.Questions!=null)
            {
                // Integer division. For example, 7 visible slots give 3 blank boxes on each side,
                // the same number of slots that lie on each side of the middle one. An even count
                // such as 6 gives 2.
                spaceHolderCount = (QuestionButtonNumberOnScreen - 1)/2;
                for (int i = 0; i < spaceHolderCount; i++)
                {
                    stackQuestionButtonsWithNumbers.Children.Add(new BoxView() { HeightRequest = 30, WidthRequest = 30, BackgroundColor= Color.Transparent });
                }
                for (int i = 0; i < examDto.Questions.Count; i++)
                {
                    // The button text is the 1-based question number, and B_QuestionIndex_Clicked
                    // reads the text back to get the index.
                    Button _questionIndexButton = new Button()
                    {
                        Text = (i + 1).ToString(),
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 12,
                        TextColor = Color.FromHex("#2A1E5E"),
                        BorderColor = Color.FromHex("#C8C8D3"),
                        BorderWidth=1,
                        WidthRequest = 30,
                        HeightRequest = 30,
                        BackgroundColor = Color.White,
                        Style = (Style)Application.Current.Resources["buttonStyle"],
                        Margin = new Thickness(0, 0, 0, 0),
                        Padding = new Thickness(0,0,0,0)
                    };
                    _questionIndexButton.Clicked += B_QuestionIndex_Clicked;
                    stackQuestionButtonsWithNumbers.Children.Add(_questionIndexButton);
                }
                for (int i = 0; i < spaceHolderCount; i++)
                {
                    stackQuestionButtonsWithNumbers.Children.Add(new BoxView() { HeightRequest = 30, WidthRequest = 30, BackgroundColor = Color.Transparent });
                }
                // Called after all children are added, because FocusOnQuestionIndex runs once the
                // strip is complete.
                FocusOnQuestionIndex();
            }
        }
        
        /// <summary>
        /// Turns the tapped button's number back into a 0-based index and loads that question.
        /// </summary>
        private void B_QuestionIndex_Clicked(object sender, EventArgs e)
        {
            int index = 0;
            try
            {
                // If the text does not convert, the exception is swallowed and index stays 0, so
                // the first question is loaded.
                index = Convert.ToInt32((sender as Button).Text) - 1;
            }
            catch { }
            LoadQuestion(index, false);
        }
    }
}
