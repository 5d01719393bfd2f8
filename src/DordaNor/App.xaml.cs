/*
 * Sets up the app at launch. It takes the device culture for formatting and localized text, and
 * fills in fixed tenant settings when tenancy is unavailable. It then picks the first page: the
 * tabbed main page for a logged-in user on an unchanged app version, otherwise the login page.
 */
using DordaNor.libs;
using static DordaNor.libs.AppConstants;
using DordaNor.libs.AppInterface;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using DordaNor.Views;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DordaNor
{
    public partial class App : Application
    {
        /// <summary>
        /// Initializes the shared application object.
        /// </summary>
        public App()
        {
            InitializeComponent();

            AppSettings.LANGUAGE = DependencyService.Get<IDevice>().GetDeviceCulture();

            // Only "tr" maps to Turkish; every other device language falls back to en-US.
            if (AppSettings.LANGUAGE == "tr")
                CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
            else
                CultureInfo.CurrentCulture = new CultureInfo("en-US");

            // Resource strings follow the same culture, so text and number formatting match.
            MobileResource.Culture = CultureInfo.CurrentCulture;
            // Without tenancy, fixed tenant values are set so later code has a tenant to use.
            if (!ApplicationConstants.TENANCY_AVAILABLE)
            {
                AppSettings.TENANTID = 54;
                AppSettings.TENANTNAME = "sampletenant";
                AppSettings.TENANTAPIBASEURL = "https://sampletenant.tenant.example/";
            }

            Logger.AddDeviceLog(this, "***************************STARTED");
            Logger.AddDeviceLog(this, "***************************AppSettings.isLoggedIn(): " + AppSettings.isLoggedIn().ToString());

            if (AppSettings.isLoggedIn())
            {
                bool isSameVersion = true;
                try
                {
                    // On a version change, the stored version is updated and user data is cleared,
                    // which forces a fresh login. If this throws before the flag is cleared, the
                    // user goes to the main page.
                    if (AppSettings.APPVERSION != XamExtensions.GetAppVersion())
                    {
                        isSameVersion = false;
                        AppSettings.APPVERSION = XamExtensions.GetAppVersion();
                        XamExtensions.ClearUserInformationsForLogout(true);
                    }
                }
                catch (Exception)
                {
                }

                if (isSameVersion)
                {
                    MainPage = new NavigationPage(new MainPageCustomTabbedPage(EnvConsts.AppPage.None, true));
                    return;
                }

                MainPage = XamExtensions.GetLoginPage();
                return;
            }

            // Users who are not logged in start at the login page.
            MainPage = XamExtensions.GetLoginPage();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
