/*
 * A reusable card that shows a survey's name, category and date in three labels and opens a survey
 * details page when its button is tapped. Each string bindable property is copied into its label
 * by OnPropertyChanged, so a label keeps its XAML content until its property is set.
 */
using DordaNor.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdeaSurvey : ContentView
    {
        /// <summary>
        /// Registered under "SurveyName", so its PropertyName matches the SurveyName property and
        /// the check in OnPropertyChanged.
        /// </summary>
        public static readonly BindableProperty NameProperty = BindableProperty.Create("SurveyName", typeof(string), typeof(IdeaSurvey));

        public static readonly BindableProperty CategoryProperty = BindableProperty.Create("Category", typeof(string), typeof(IdeaSurvey));

        public static readonly BindableProperty DateProperty = BindableProperty.Create("Date", typeof(string), typeof(IdeaSurvey));

        public string SurveyName
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public string Category
        {
            get { return (string)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }

        public string Date
        {
            get { return (string)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public IdeaSurvey()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Matches the changed name against each registered name, so one change writes its new
        /// value, null included, to the matching label.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == NameProperty.PropertyName)
            {
                NameLabel.Text = (string)GetValue(NameProperty);
            }
            if (propertyName == DateProperty.PropertyName)
            {
                DateLabel.Text = (string)GetValue(DateProperty);
            }
            if (propertyName == CategoryProperty.PropertyName)
            {
                CategoryLabel.Text = (string)GetValue(CategoryProperty);
            }
        }

        void SurveyButton_Clicked(object sender, EventArgs e)
        {
            // Pushes a fresh details page on every tap, passing it none of this card's values.
            this.Navigation.PushAsync(new SurveyDetails());
        }
    }
}
