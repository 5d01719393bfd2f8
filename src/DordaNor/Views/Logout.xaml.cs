/*
 * Lays out the logout page: one button clears the stored user information and swaps the app's root
 * page for the login page. The other button makes a new tabbed main page, opened on the exam list,
 * the root page.
 */
using System;
using DordaNor.libs;
using DordaNor.libs.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DordaNor.libs.EnvController.EnvConsts;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Logout : BaseContentPage
    {
        public Logout()
        {
            InitializeComponent();

            // Only devices wider than 500 cap the form at 500. Narrower screens keep the form's
            // default width.
            if (AppSettings.DEVICEWIDTH>500)
            {
                stackForm.WidthRequest = 500;
            }
        }



        private void ButtonLogout_Clicked(object sender, EventArgs e)
        {
            XamExtensions.ClearUserInformationsForLogout(true);
            // Setting MainPage drops the whole navigation stack, so back navigation can't reach
            // the logged-in pages.
            Application.Current.MainPage = XamExtensions.GetLoginPage();
        }

        private void ButtonTest_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new MainPageCustomTabbedPage(AppPage.ExamList, false));
        }
    }
}
