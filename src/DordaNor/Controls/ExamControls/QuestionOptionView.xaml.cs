/*
 * Code-behind for one answer option. It copies the bound text into its label, turns the selection
 * state into a background colour and a tick, and forwards a tap as ButtonClick with the view as
 * sender.
 */
using System;
using DordaNor.Models.Exams;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls.ExamControls
{
    /// <summary>
    /// One answer option of an exam or survey question. ClassId carries the option id; a tap
    /// raises ButtonClick with this view as sender.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionOptionView : ContentView
    {
        public event EventHandler ButtonClick;

        public static readonly BindableProperty ParamOptionTextProperty =
            BindableProperty.Create("ParamOptionText", typeof(string), typeof(QuestionOptionView), default(string));

        public string ParamOptionText
        {
            get { return (string)GetValue(ParamOptionTextProperty); }
            set { SetValue(ParamOptionTextProperty, value); }
        }

        /// <summary>
        /// SelectCell marks the option (answered), SelectAndTickCell also shows the tick, Unselect
        /// gives the plain look.
        /// </summary>
        public static readonly BindableProperty ParamSelectCellTypeProperty =
            BindableProperty.Create("ParamSelectCellType", typeof(ExamConsts.ExamQuestionOptionClickEventType), typeof(QuestionOptionView), ExamConsts.ExamQuestionOptionClickEventType.Unselect);

        public ExamConsts.ExamQuestionOptionClickEventType ParamSelectCellType
        {
            get { return (ExamConsts.ExamQuestionOptionClickEventType)GetValue(ParamSelectCellTypeProperty); }
            set { SetValue(ParamSelectCellTypeProperty, value); }
        }

        public QuestionOptionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both bindable properties are handled here by name rather than through propertyChanged
        /// callbacks. Setting a property to its current value raises no change, so the look is
        /// updated only when a value really changes.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ParamOptionTextProperty.PropertyName)
            {
                labelOptionText.Text = ParamOptionText;
            }

            if (propertyName == ParamSelectCellTypeProperty.PropertyName)
            {
                // Both selected states share the tinted background and only Unselect is white; for
                // example, SelectCell gives #D1CEDB with no tick.
                frameOption.BackgroundColor = ParamSelectCellType == ExamConsts.ExamQuestionOptionClickEventType.Unselect ? Color.White : Color.FromHex("#D1CEDB");
                imageTick.IsVisible = ParamSelectCellType == ExamConsts.ExamQuestionOptionClickEventType.SelectAndTickCell;
            }
        }

        void Option_Tapped(object sender, EventArgs e)
        {
            // The tap's EventArgs are passed on unchanged.
            ButtonClick?.Invoke(this, e);
        }
    }
}
