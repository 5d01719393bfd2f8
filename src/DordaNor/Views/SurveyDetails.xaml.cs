/*
 * Xamarin.Forms page whose layout comes from compiled XAML; the constructor loads it, then sets
 * the title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyDetails : ContentPage
    {
        public SurveyDetails()
        {
            // Builds the XAML-defined elements; code setting page properties belongs after this
            // call.
            InitializeComponent();

            Title = "Anketler";
        }
    }
}
