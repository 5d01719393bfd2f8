/*
 * Sends a password-reset request for the typed email address through UserController on a worker
 * thread. The back button, and the confirmation dialog after a successful request, both lead to
 * the login page.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DordaNor.libs.AppInterface;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views.UserPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPassword : BaseContentPage
    {
        EventHandler ehandler1;

        public ResetPassword()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void ButtonResetPassword_Clicked(object sender, EventArgs e)
        {
            // A null entry becomes an empty string, and because trimming happens before the
            // checks, spaces alone count as empty.
            var _emailAddress = (entryEmailAddress.Text ?? "").Trim();

            if (string.IsNullOrEmpty(_emailAddress))
            {
                DependencyService.Get<IMessage>().ShortAlert(MobileResource.LutfenEpostaAdresiniziGiriniz);
                return;
            }
            if (!Regex.IsMatch(_emailAddress, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                DependencyService.Get<IMessage>().ShortAlert(MobileResource.GecerliBirEpostaAdresiGiriniz);
                return;
            }

            loadingIndicator1.ShowIndicator = true;
            var _response = await Task.Run(() => UserController.ResetPassword(_emailAddress));
            loadingIndicator1.ShowIndicator = false;

            if (_response.success)
            {
                // The confirmation's button returns to Login.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, "", MobileResource.SifreSifirlamaIslemiEpostaAdresinizeGonderilmistir, MobileResource.Tamam, "", "", GoToLogin);
            }
            else
            {
                // On failure only a generic error is shown, and the page stays open for another
                // try.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.HataOlustu, MobileResource.Tamam);
            }
        }

        private void GoToLogin()
        {
            Application.Current.MainPage = XamExtensions.GetLoginPage();
        }

        private void ButtonBack_Clicked(object sender, EventArgs e)
        {
            GoToLogin();
        }
    }
}
