/*
 * Code-behind for one blank of a fill-in question; whenever the bound answer text changes, it
 * copies that text into the blank's entry.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls.ExamControls
{
    /// <summary>
    /// One blank of a fill-in question: its number and an entry (entryUserAnswer) for the answer.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionOptionFillBlankView : ContentView
    {
        /// <summary>
        /// 1-based number of the blank, as text.
        /// </summary>
        public static readonly BindableProperty ParamOptionOrderProperty =
            BindableProperty.Create("ParamOptionOrder", typeof(string), typeof(QuestionOptionFillBlankView), default(string));

        public string ParamOptionOrder
        {
            get { return (string)GetValue(ParamOptionOrderProperty); }
            set { SetValue(ParamOptionOrderProperty, value); }
        }

        /// <summary>
        /// This code copies the answer one way into entryUserAnswer; nothing here writes typed text
        /// back to the property.
        /// </summary>
        public static readonly BindableProperty ParamAnswerTextProperty =
            BindableProperty.Create("ParamAnswerText", typeof(string), typeof(QuestionOptionFillBlankView), default(string));

        public string ParamAnswerText
        {
            get { return (string)GetValue(ParamAnswerTextProperty); }
            set { SetValue(ParamAnswerTextProperty, value); }
        }

        public QuestionOptionFillBlankView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs for every property change on the view, so the name check picks out the answer and
        /// other properties pass through untouched.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The base call comes first so bindings and PropertyChanged listeners see the change
            // as usual.
            base.OnPropertyChanged(propertyName);

            if (propertyName == ParamAnswerTextProperty.PropertyName)
            {
                // A null answer leaves the entry empty.
                entryUserAnswer.Text = ParamAnswerText;
            }
        }
    }
}
