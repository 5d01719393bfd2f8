/*
 * Checks the old, new and repeated passwords typed on the page, then asks UserController to change
 * the password on a worker thread and reports the outcome in a dialog. Empty fields produce a
 * short alert, and each other rule breach produces a dialog carrying one message.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DordaNor.libs;
using DordaNor.libs.AppInterface;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views.UserPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : BaseContentPage
    {
        EventHandler ehandler1;

        public ChangePassword()
        {
            InitializeComponent();
        }

        private async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            var _oldPassword = entryOldPassword.Text;
            var _newPassword = entryNewPassword.Text;
            var _newPasswordAgain = entryNewPasswordAgain.Text;

            if (string.IsNullOrEmpty(_oldPassword) || string.IsNullOrEmpty(_newPassword) || string.IsNullOrEmpty(_newPasswordAgain))
            {
                DependencyService.Get<IMessage>().ShortAlert(MobileResource.AlanlarBosGecilemez);
                return;
            }

            // Only the first broken rule is reported, checked in this order: the two new entries
            // differ, the new password equals the old one, its length is outside 6 to 16, or it
            // lacks a letter or a digit. For example, "abcdefg" passes the length check but fails
            // the last rule, since it has no digit.
            string _ruleMessage = null;
            if (_newPassword != _newPasswordAgain)
                _ruleMessage = MobileResource.YazdiginizSifrelerAyniDegil;
            else if (_newPassword == _oldPassword)
                _ruleMessage = MobileResource.YeniSifrenizEskiSifrenizIleAyniOlamaz;
            else if (_newPassword.Length < 6 || _newPassword.Length > 16)
                _ruleMessage = MobileResource.SifrenizEnAz6EnFazla16KarakterOlmalidir;
            else if (!_newPassword.Any(char.IsLetter) || !_newPassword.Any(char.IsDigit))
                _ruleMessage = MobileResource.SifrenizEnAz1Harfve1RakamIcermelidir;

            if (_ruleMessage != null)
            {
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, _ruleMessage, MobileResource.Tamam);
                return;
            }

            loadingIndicator1.ShowIndicator = true;
            var _response = await Task.Run(() => UserController.ChangePassword(_oldPassword, _newPassword));
            loadingIndicator1.ShowIndicator = false;

            // Success needs both a completed call and a true result; only then are the three
            // entries emptied.
            if (_response.success && _response.result)
            {
                entryOldPassword.Text = "";
                entryNewPassword.Text = "";
                entryNewPasswordAgain.Text = "";
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, "", MobileResource.SifrenizDegistirildi, MobileResource.Tamam);
            }
            else
            {
                var _message = MobileResource.SifrenizDegistirilemedi;
                // The server's message is added on a new line unless the error is null or its
                // message equals AppConstants.SERVICE_ERROR.
                if (_response.error != null && _response.error.message != AppConstants.SERVICE_ERROR)
                {
                    _message += Environment.NewLine + _response.error.message;
                }
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, _message, MobileResource.Tamam);
            }
        }
    }
}
