/*
 * Helpers for Xamarin.Forms screens: one shows the app's custom dialog with callbacks that run
 * once, others build the login page or clear the stored user on logout, and the rest convert text
 * and images (Turkish letters, HTML, URL encoding, Base64 pictures). Most are stateless
 * conversions. ShowCustomDialog changes the dialog's subscriptions and visibility, and
 * ClearUserInformationsForLogout writes AppSettings.
 */
using System;
using System.IO;
using System.Net;
using DordaNor.Controls;
using DordaNor.libs.EnvController;
using Xamarin.Forms;

namespace DordaNor.libs.Extensions
{
    public static class XamExtensions
    {
        /// <summary>
        /// Fills the dialog and shows it. Any of its buttons hides it again; confirm OK then runs
        /// onConfirmOk, confirm cancel runs onConfirmCancel. A handler given is detached first.
        /// </summary>
        public static void ShowCustomDialog(this DialogAndConfirmMessage dialog, EventHandler handler, string title, string message, string confirmOkText, string dialogOkText = "", string confirmCancelText = "", Action onConfirmOk = null, Action onConfirmCancel = null)
        {
            if (handler != null)
                dialog.ButtonClick -= handler;

            dialog.ParamPopupTitle = title;
            dialog.ParamPopupMessage = message;
            dialog.ParamConfirmOKButtonText = confirmOkText;
            dialog.ParamDialogOKButtonText = dialogOkText;
            dialog.ParamConfirmCancelButtonText = confirmCancelText;

            // The handler is declared as null first, so the lambda can refer to itself and
            // unsubscribe.
            EventHandler clicked = null;
            clicked = (sender, e) =>
            {
                // Removing itself before anything else makes the handler run once. A later click,
                // including one on a dialog shown again from onConfirmOk, cannot run this call's
                // callbacks.
                dialog.ButtonClick -= clicked;
                dialog.IsVisible = false;
                // The sender must be a Button, or the cast gives null and reading CommandParameter
                // throws. Convert.ToInt32 accepts an int or a numeric string and turns a null
                // parameter into 0. Any value other than the two confirm types only hides the
                // dialog.
                switch (Convert.ToInt32((sender as Button).CommandParameter))
                {
                    case (int)EnvConsts.DialogAndConfirmButtonType.ConfirmOK:
                        onConfirmOk?.Invoke();
                        break;
                    case (int)EnvConsts.DialogAndConfirmButtonType.ConfirmCancel:
                        onConfirmCancel?.Invoke();
                        break;
                }
            };
            dialog.ButtonClick += clicked;
            // The dialog is made visible only after the handler is attached, so no click can come
            // before it.
            dialog.IsVisible = true;
        }

        public static string GetAppVersion()
        {
            // This is the version in the AssemblyName of the assembly this class is compiled into.
            return typeof(XamExtensions).Assembly.GetName().Version.ToString();
        }

        public static Page GetLoginPage()
        {
            // A new Login is built on every call, wrapped in a NavigationPage so that pages pushed
            // from it have a back stack.
            return new NavigationPage(new Login());
        }

        /// <summary>
        /// Forgets the signed-in user; clearTenantInformations also drops the stored about and
        /// contact texts, so Login fetches the tenant again.
        /// </summary>
        public static void ClearUserInformationsForLogout(bool clearTenantInformations = false)
        {
            // Values are overwritten, not removed: the id becomes -1, the texts become empty and
            // both scores become 0.
            AppSettings.USERID = -1;
            AppSettings.USERACCESSTOKEN = string.Empty;
            AppSettings.USERPASSWORD = string.Empty;
            AppSettings.FULLNAME = string.Empty;
            AppSettings.USEREMAILADDRESS = string.Empty;
            AppSettings.USERPHONENUMBER = string.Empty;
            AppSettings.USERPROFILEIMAGEBASE64STRING = string.Empty;
            AppSettings.USERGAMIFICATIONSCORE = 0;
            AppSettings.USERPROFILEPOWERSCORE = 0;
            // Only the environment settings cache is deleted by key.
            AppSettings.REMOVE_DATA(AppConstants.SettingConstants.EnvSettingsCacheKey);
            if (clearTenantInformations)
            {
                AppSettings.TENANTABOUT = string.Empty;
                AppSettings.TENANTCONTACT = string.Empty;
            }
        }

        /// <summary>
        /// Turkish letters to their plain Latin ones, e.g. "Işık Üniversitesi" gives "Isik Universitesi".
        /// </summary>
        public static string ReplaceOnlyTurkishCharacters(this string text)
        {
            // Each Replace swaps one letter by ordinal match; only these twelve letters change, so
            // "Çağrı" gives "Cagri" and "é" stays. A null text throws here.
            return text.Replace('ı', 'i').Replace('ş', 's').Replace('ğ', 'g').Replace('ü', 'u').Replace('ö', 'o').Replace('ç', 'c')
                .Replace('İ', 'I').Replace('Ş', 'S').Replace('Ğ', 'G').Replace('Ü', 'U').Replace('Ö', 'O').Replace('Ç', 'C');
        }

        public static HtmlWebViewSource ToHtmlWebViewSource(this string html)
        {
            // A null html becomes an empty string, so the WebView never gets a null Html.
            return new HtmlWebViewSource { Html = html ?? string.Empty };
        }

        public static string StripHTML(this string html)
        {
            // Empty or null input returns early without creating an XamHtmlToText.
            return string.IsNullOrEmpty(html) ? string.Empty : new XamHtmlToText().ConvertHtml(html);
        }

        public static string HtmlDecode(this string text)
        {
            // WebUtility decodes named and numeric entities, e.g. "a &gt; b" gives "a > b"; null
            // comes back as null.
            return WebUtility.HtmlDecode(text);
        }

        public static string UrlEncode(string text)
        {
            // Spaces become "+" and reserved characters are percent-encoded, e.g. "a b&c" gives
            // "a+b%26c"; null comes back as null.
            return WebUtility.UrlEncode(text);
        }

        /// <summary>
        /// Option letter of a zero-based index: 0 gives "A", 1 gives "B".
        /// </summary>
        public static string GetAlphabeticalOrder(int index)
        {
            // The index is added to the code of 'A' with no range check: 25 gives "Z", while 26
            // gives "[".
            return ((char)('A' + index)).ToString();
        }

        /// <summary>
        /// Null when the text is empty or no Base64.
        /// </summary>
        public static ImageSource GetImageSourceFromBase64String(this string base64)
        {
            if (string.IsNullOrEmpty(base64))
                return null;
            try
            {
                var bytes = Convert.FromBase64String(base64);
                // The bytes are decoded once. The factory opens a new MemoryStream over them each
                // time the image is loaded, so the source can be read more than once.
                return ImageSource.FromStream(() => new MemoryStream(bytes));
            }
            catch (FormatException)
            {
                // Only a malformed Base64 text is caught; other exceptions pass to the caller.
                return null;
            }
        }
    }
}
