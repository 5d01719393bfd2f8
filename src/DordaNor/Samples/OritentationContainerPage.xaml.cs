/*
 * Sample page whose button asks the platform's orientation service, resolved through
 * DependencyService, to switch to landscape, and only then replaces the app's root page with
 * OritentationChangedPage.
 */
using System;
using DordaNor.libs.AppInterface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Samples
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OritentationContainerPage : ContentPage
    {
        public OritentationContainerPage()
        {
            InitializeComponent();
        }

        private void ButtonChangeOrt_Clicked(object sender, EventArgs e)
        {
            //変更まえに、LandScapeに変更して、縦でも対処できるようにしなければならない
            DependencyService.Get<IOrientationService>().Landscape();
            // Assigning MainPage swaps the application's root, not a navigation push, so no back
            // navigation leads to this page.
            Application.Current.MainPage = new OritentationChangedPage();
        }
    }
}
