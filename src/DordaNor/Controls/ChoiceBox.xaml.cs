/*
 * Selectable answer choice that renders its HTML text in a web view and toggles a checked state on
 * each button click; RefreshVisual brings the check mark and background in line with that state.
 */
using System;
using DordaNor.libs.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoiceBox : ContentView
    {
        public bool isChecked = false;

        public ChoiceBox(string _choiceHtmlText)
        {
            InitializeComponent();
            webViewChoiceText.Source = _choiceHtmlText.ToHtmlWebViewSource();
            RefreshVisual();
        }
        void ChoiceBoxBtn_Clicked(System.Object sender, System.EventArgs e)
        {
            isChecked = !isChecked;
            RefreshVisual();
        }
        /// <summary>
        /// Public, so any code that changes isChecked outside a click must call it for the look to
        /// match the flag.
        /// </summary>
        public void RefreshVisual()
        {
            check.IsVisible = isChecked;
            if (isChecked)
            {
                ChoiceBoxBtn.BackgroundColor = Color.FromHex("#D1CEDB");

            }
            else
            {
                ChoiceBoxBtn.BackgroundColor = Color.White;
            }
 

        }
    }
}
