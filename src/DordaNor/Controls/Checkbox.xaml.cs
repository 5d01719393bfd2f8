/*
 * Toggle control: each click of its button flips the public isChecked flag, and the check mark is
 * shown only while the flag is true.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Checkbox : ContentView
    {
        public bool isChecked = false;

        public Checkbox()
        {
            InitializeComponent();
            // Starts hidden, since isChecked begins false.
            check.IsVisible = isChecked;
        }
        void CheckboxButton_Clicked(System.Object sender, System.EventArgs e)
        {
            isChecked = !isChecked;
            check.IsVisible = isChecked;
        }
    }
}
