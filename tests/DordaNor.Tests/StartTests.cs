/*
 * Launches MainActivity on a fresh data folder with no server started in this class, and checks
 * what the start stores and shows. The theory checks that a Turkish device keeps tr-TR, while a
 * German one stores "de" but runs in en-US. The other test sees the failed tenant check at start,
 * the refusal of an empty field, and the exit finishing the activity.
 */
using System;
using System.Globalization;
using DordaNor.Droid;
using DordaNor.libs;
using StandIn;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>The learning app started as the phone starts it: MainActivity on the stand-in device, on an empty data folder.</summary>
    public class StartTests
    {
        /// <summary>
        /// Runs before each test: a new data folder and a server address from
        /// TestDevice.FreeAddress.
        /// </summary>
        public StartTests()
        {
            TestDevice.NewData();
            Environment.SetEnvironmentVariable("DORDANOR_SERVER", TestDevice.FreeAddress());
        }

        [Theory]
        [InlineData("tr_TR.UTF-8", "tr", "tr-TR")]
        [InlineData("de_DE.UTF-8", "de", "en-US")]
        public void StartStoresTheScreenAndLanguageAndShowsLogin(string deviceLanguage, string language, string culture)
        {
            Environment.SetEnvironmentVariable("LANG", deviceLanguage);

            Phone.Launch(typeof(MainActivity));

            Assert.Equal(411, AppSettings.DEVICEWIDTH);
            Assert.Equal(891, AppSettings.DEVICEHEIGHT);
            Assert.Equal(2.625f, AppSettings.DEVICEDENSITY);
            Assert.Equal(language, AppSettings.LANGUAGE);
            Assert.Equal(culture, Phone.Read(() => CultureInfo.CurrentCulture.Name));
            // The tenant id is stored at start, without a sign-in.
            Assert.Equal(54, AppSettings.TENANTID);
            var screen = Screen.Render();
            Assert.StartsWith("== Login ==", screen);
            Assert.Contains("Devam Etmek İçin-- Lütfen Kullanıcı Bilgilerinizi Giriniz", screen);
            Assert.Contains("[Giriş Yap]", screen);
        }

        [Fact]
        public void LoginRefusesEmptyFieldsAndAFailedTenantCheckOffersToCloseTheApp()
        {
            Phone.Launch(typeof(MainActivity));
            // With no server to answer, the tenant check fails and a retry is offered.
            Assert.Contains("[Tekrar Dene]", Screen.Render());

            Screen.Type("entryUsername", "ali");
            Screen.Tap("Giriş Yap");
            Assert.Contains("(toast) Alanlar Boş Geçilemez", Screen.Render());

            Screen.Tap("Uygulamadan Çık");
            Assert.True(Phone.Activity.IsFinishing);
        }
    }
}
