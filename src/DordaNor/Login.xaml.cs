/*
 * Login page that sizes the logo and sets button visibility by device type and tenancy flags,
 * re-checks connectivity and tenant data each time it appears, and signs the user in. On
 * appearing, the entries are cleared and CheckConnectivity either shows a dialog that retries
 * itself or moves on to CheckTenantInf, which loads tenant settings on a background task.
 * Button_Login blocks repeat taps with isProcessRunning, calls UserController.SignInUser off the
 * UI thread, stores the returned profile and environment settings in AppSettings, then replaces
 * the application's main page. The other handlers swap MainPage or open an external URI.
 */
using DordaNor.libs;
using static DordaNor.libs.AppConstants;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using DordaNor.Models;
using DordaNor.Models.Dto;
using DordaNor.Models.Dto.AccountDto;
using DordaNor.Models.Dto.UserDto;
using DordaNor.Views;
using DordaNor.Views.UserPages;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : BaseContentPage
    {
        /// <summary>
        /// Handler slot passed along with dialog1 to each ShowCustomDialog call on this page.
        /// </summary>
        EventHandler ehandler1;        
        /// <summary>
        /// Set before the sign-in request and cleared on both the normal and the exception path;
        /// while it is true, Button_Login returns at once, so a second tap cannot start a parallel
        /// request.
        /// </summary>
        public bool isProcessRunning;
       
        public Login()
        {
            InitializeComponent();

            imageLoginLogo2.Source = "loginlogo.png";
            imageLoginLogo.Source = "loginlogo.png";

            // Only the logo width formula differs by platform: with width 400 and density 2,
            // Android gets 264 and other platforms get 528. The register controls hidden here are
            // made visible again further down.
            if (AppSettings.DEVICETYPE == "android")
            {

                stackLoginLogo.VerticalOptions = LayoutOptions.StartAndExpand;
                imageLoginLogo.WidthRequest = AppSettings.DEVICEWIDTH * 0.66;

                buttonRegister.IsVisible = false;
                imageDot01Register.IsVisible = false;
            }
            else
            {
                stackLoginLogo.VerticalOptions = LayoutOptions.CenterAndExpand;
                imageLoginLogo.WidthRequest = AppSettings.DEVICEWIDTH * AppSettings.DEVICEDENSITY * 0.66;

                buttonRegister.IsVisible = false;
                imageDot01Register.IsVisible = false;
            }


            // Both branches hide stackEdevletIleBasvur, and the next statement overrides that with
            // TENANTHASAPPLICATIONMODULE, so this flag only decides the tenancy button, its dot
            // and the subtitle image.
            if (ApplicationConstants.TENANCY_AVAILABLE)
            {
                stackEdevletIleBasvur.IsVisible = false;
                buttonChangeTenancy.IsVisible = true;
                imageDotTenancy.IsVisible = true;
                imageSubTitle.Source = "cap_purple.png";
            }
            else
            {
                imageDotTenancy.IsVisible = false;
                stackEdevletIleBasvur.IsVisible = false;
                buttonChangeTenancy.IsVisible = false;
                imageSubTitle.Source = "cap_purple.png";
            }
            stackEdevletIleBasvur.IsVisible = AppSettings.TENANTHASAPPLICATIONMODULE;

            // The register button and dot end up visible whatever the platform branch above set.
            buttonRegister.IsVisible = true;
            imageDot01Register.IsVisible = true;

            stackHakkimizdaIletisim.IsVisible = false;
            imageSubTitle.IsVisible = false;

            // Top margin is 40% of the height, minus 80, divided by 3: a height of 800 gives 320,
            // then 240, then 80.
            var _heightMinusParts = AppSettings.DEVICEHEIGHT * 0.4;
            _heightMinusParts = (_heightMinusParts - 80) / 3;
            stackLoginLogo.Margin = new Thickness(0, _heightMinusParts, 0, 0);

            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// The dialog's confirm action is this method itself, so each press re-tests the
        /// connection; once connected, control passes to the tenant check.
        /// </summary>
        void CheckConnectivity()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, "", MobileResource.InterneteBagliDegilsiniz_BaglantiAyarlarniziKontrolEtmelisiniz, MobileResource.KontrolEt, "", MobileResource.Kapat, CheckConnectivity, null);
            }
            else
            {
                CheckTenantInf();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing the entries on every appearance means a user who returns to this page never
            // sees earlier credentials.
            entryUsername.Text = "";
            entryPassword.Text = "";

            CheckConnectivity();
        }

        public void CloseApp()
        {
            DependencyService.Get<libs.AppInterface.IDevice>().CloseXamarinApp();
        }

        private async void CheckTenantInf()
        {
            // The tenant request is made only when the about or contact text is missing; if both
            // are already set, the method does nothing.
            if (string.IsNullOrEmpty(AppSettings.TENANTABOUT) || string.IsNullOrEmpty(AppSettings.TENANTCONTACT))
            {
                loadingIndicator1.ShowIndicator = true;
                // IsTenantAvailable runs on the thread pool so the UI can draw the loading
                // indicator; the code after await updates the indicator from the UI context.
                var _response = await Task.Run(() =>
                {
                    return EnvAccountController.IsTenantAvailable(AppSettings.TENANTNAME);
                });



                loadingIndicator1.ShowIndicator = false;
                // On success the tenant settings are applied; on failure the dialog offers a retry
                // that re-runs this method, or CloseApp.
                if (_response.success)
                {
                    AppSettings.TENANTNAME.SetTenantAppSettings(_response.result);

                    // Without tenancy, the default logo set in the constructor stays in place.
                    if (ApplicationConstants.TENANCY_AVAILABLE)
                    {
                        imageLoginLogo.Source = AppSettings.TENANTLOGO;
                    }
                }
                else
                {
                    XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.InterneteBagliDegilsiniz_BaglantiAyarlarniziKontrolEtmelisiniz, MobileResource.TekrarDene, "", MobileResource.UygulamadanCik, CheckTenantInf, CloseApp);
                }
            }
        }

        private void EntryUsername_Completed(object sender, EventArgs e)
        {
            entryPassword.Focus();
        }

        private async void Button_Login(object sender, EventArgs e)
        {
            if (isProcessRunning == true)
            {
                return;
            }
            var _username = entryUsername.Text;
            var _password = entryPassword.Text;

            // Null or empty fields abort before isProcessRunning is set, so nothing needs
            // resetting. A whitespace-only username passes this check, because trimming happens
            // afterwards.
            if (string.IsNullOrEmpty(_username) == true || string.IsNullOrEmpty(_password) == true)
            {
                DependencyService.Get<libs.AppInterface.IMessage>().ShortAlert(MobileResource.AlanlarBosGecilemez);
                return;
            }

            _username = _username.Trim();

            isProcessRunning = true;

            // A random GUID is stored as the device token only if none exists yet, so the same
            // token is kept across later logins.
            if (string.IsNullOrEmpty(AppSettings.DEVICETOKEN) == true)
            {
                AppSettings.DEVICETOKEN = Guid.NewGuid().ToString();
            }

            loadingIndicator1.ShowIndicator = true;
            try
            {
                IdeaResponseDto<UserSimpleProfileResultDto> _response = await Task.Run<IdeaResponseDto<UserSimpleProfileResultDto>>(() =>
                {
                    return UserController.SignInUser(new SigninDto { password = _password, usernameOrEmailAddress = _username });
                });

                // The flag and indicator are reset before the response is inspected, so every
                // dialog path below leaves the page usable again.
                loadingIndicator1.ShowIndicator = false;
                isProcessRunning = false;

                // A response whose error message equals SERVICE_ERROR gets the same
                // wrong-credentials dialog as a rejected login.
                if (_response.error == null || _response.error.message != AppConstants.SERVICE_ERROR)
                {

                    // A login counts as successful only when success is true and the returned Id
                    // is positive; otherwise the wrong-credentials dialog is shown.
                    if (_response.success && _response.result.Id > 0)
                    {
                        AppSettings.USEREMAILADDRESS = _response.result.EmailAddress;
                        AppSettings.USERID = _response.result.Id;
                        AppSettings.USERNAME = _response.result.UserName;
                        AppSettings.FULLNAME = _response.result.FullName;
                        AppSettings.USERPASSWORD = _password;
                        AppSettings.APPVERSION = XamExtensions.GetAppVersion();

                        // An empty, "/" or "\" root path is replaced by the tenant API base URL
                        // before caching, so the cached EnvSetting always holds a non-empty base;
                        // the SCORM root path gets the same treatment.
                        if (string.IsNullOrEmpty(_response.result.EnvSetting.FileRootPath) || (_response.result.EnvSetting.FileRootPath == "/") || (_response.result.EnvSetting.FileRootPath == "\\"))
                        {
                            _response.result.EnvSetting.FileRootPath = AppSettings.TENANTAPIBASEURL;
                        }

                        if (string.IsNullOrEmpty(_response.result.EnvSetting.ScormRootPath) || (_response.result.EnvSetting.ScormRootPath == "/") || (_response.result.EnvSetting.ScormRootPath == "\\"))
                        {
                            _response.result.EnvSetting.ScormRootPath = AppSettings.TENANTAPIBASEURL;
                        }

                        // Cached under EnvSettingsCacheKey for the pages opened after login.
                        AppSettings.ADD_DATA(AppConstants.SettingConstants.EnvSettingsCacheKey, _response.result.EnvSetting);


                        var page = new MainPageCustomTabbedPage();

                        // Assigning a new NavigationPage as MainPage drops the login page from
                        // navigation instead of pushing onto it.
                        Application.Current.MainPage = new NavigationPage(page);
                    }
                    else
                    {
                        XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.KullaniciAdiVeyaSifrenizYanlis, MobileResource.Tamam, "", "");
                    }
                }
                else
                {
                    XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.KullaniciAdiVeyaSifrenizYanlis, MobileResource.Tamam, "", "");
                }

                // After any outcome without an exception, the password is cleared and the username
                // is kept.
                entryPassword.Text = "";
            }
            catch (Exception ex)
            {
                // The exception path logs the error, clears the password, resets the indicator and
                // the flag, and shows a generic error carrying the code XAMLP127.
                Logger.AddLog(ex);

                entryPassword.Text = "";

                loadingIndicator1.ShowIndicator = false;
                isProcessRunning = false;

                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.HataOlustu + "!", MobileResource.HataOlustu + "[XAMLP127]", MobileResource.Tamam);
            }
        }

        public void ConfirmFunc()
        {
        }

        void ButtonBasvur_Clicked(System.Object sender, System.EventArgs e)
        {

            // On iOS the content is shown in an in-app page; other platforms hand the URI to
            // Launcher, whose task is not awaited here.
            if (AppSettings.DEVICETYPE == "ios")
            {
                Application.Current.MainPage = new ShowHtmlContentPage(EnvConsts.HtmlContentType.EdevletBasvuru);
            }
            else
            {
                Launcher.OpenAsync(new Uri("https://turkiye.gov.tr/afad-gonulluluk-basvurusu-ve-takibi"));
            }

        }

        void ButtonHakkimizda_Clicked(System.Object sender, System.EventArgs e)
        {
            // Each of these handlers replaces MainPage outright, so the login page is not on a
            // back stack afterwards.
            Application.Current.MainPage = new ShowHtmlContentPage(EnvConsts.HtmlContentType.Hakkimizda);
        }

        void ButtonIletisim_Clicked(System.Object sender, System.EventArgs e)
        {
            Application.Current.MainPage = new ShowHtmlContentPage(EnvConsts.HtmlContentType.Iletisim);
        }

        void ButtonChangeTenancy_Clicked(System.Object sender, System.EventArgs e)
        {
            Application.Current.MainPage = new ChooseTenancy();
        }

        void ButtonResetPassword_Clicked(System.Object sender, System.EventArgs e)
        {
            Application.Current.MainPage = new ResetPassword();
        }

        void buttonRegister_Clicked(System.Object sender, System.EventArgs e)
        {
            // The register address is plain concatenation onto TENANTAPIBASEURL, so the base URL
            // must end with a slash for the path to be correct.
            if (AppSettings.DEVICETYPE == "ios")
            {
                Application.Current.MainPage = new ShowHtmlContentPage(EnvConsts.HtmlContentType.None, true, AppSettings.TENANTAPIBASEURL + "Account/Register", MobileResource.UyeOl);
            }
            else
            {
                Launcher.OpenAsync((AppSettings.TENANTAPIBASEURL + "Account/Register"));
            }

        }
    }
}
