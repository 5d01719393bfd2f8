/*
 * Shows one exam as a reusable card: three bindable string properties hold its name, category and
 * date, and each change is copied into the matching label by the property-changed override.
 * Tapping the button pushes a fresh details page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DordaNor.Views;

namespace DordaNor.Controls {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdeaExam : ContentView {

        public string ExamName {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public string Category {
            get { return (string)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }

        public string Date {
            get { return (string)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        /// <summary>
        /// Registered under "ExamName", so the PropertyName compared in OnPropertyChanged matches
        /// the CLR property that bindings target; all three properties default to null and bind
        /// two-way.
        /// </summary>
        public static readonly BindableProperty NameProperty = BindableProperty.Create("ExamName", typeof(string), typeof(IdeaExam), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty CategoryProperty = BindableProperty.Create("Category", typeof(string), typeof(IdeaExam), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty DateProperty = BindableProperty.Create("Date", typeof(string), typeof(IdeaExam), default(string), BindingMode.TwoWay);

        /// <summary>
        /// Labels are written only here, when the matching bindable value changes; any other
        /// property name just goes to the base.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName=null) {
            base.OnPropertyChanged(propertyName);
            if (propertyName == NameProperty.PropertyName) {
                NameLabel.Text = (string)GetValue(NameProperty);
            }

            if (propertyName == CategoryProperty.PropertyName) {
                CategoryLabel.Text = (string)GetValue(CategoryProperty);
            }

            if (propertyName == DateProperty.PropertyName) {
                DateLabel.Text = (string)GetValue(DateProperty);
            }
        }
        /// <summary>
        /// Each tap pushes a new ExamDetails page without awaiting it; no exam values are handed to
        /// that page.
        /// </summary>
        void ExamButton_Clicked(object sender, EventArgs e) {
            Navigation.PushAsync(new ExamDetails());
        }

        public IdeaExam() {
            InitializeComponent();
        }
    }
}
