/*
 * Runs the start, sign-in, password, contact and tab-bar screens through MainActivity against the
 * in-process learning server, and checks both AppSettings on the phone and the server's State.
 * Several tests change the server's data under lock and then relaunch the activity to see how
 * start-up reacts. SignInRuleTests covers the rules beneath: password refusals through the
 * settings screen, and token renewal and retries, called directly on the controllers while
 * Server.State.Sessions is counted.
 */
using System;
using System.Linq;
using DordaNor.Droid;
using DordaNor.libs;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using Flurl.Http;
using StandIn;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>Jobs L1-L12 from the start: MainActivity on the stand-in phone, the learning platform's replacement in-process.</summary>
    public class SignInTests : LmsBackend
    {
        /// <summary>
        /// Looks up user 42 on each access, so the asserts see the changes the app made on the
        /// server.
        /// </summary>
        LmsServer.User Ali => Server.State.Users.First(u => u.Id == 42);

        [Fact]
        public void WrongPasswordIsRefusedAndTheRightOneOpensTheTabs()
        {
            SignIn("wrong");
            Assert.Contains("Kullanıcı Adınız Veya Şifrenizi Yanlış girdiniz", Screen.Render());
            // Closes the error dialog. The test then retypes only the password on the same login
            // screen.
            Screen.Tap("Tamam");

            Screen.Type("entryPassword", "Ali123");
            Screen.Tap("Giriş Yap");

            var screen = Screen.Render();
            Assert.StartsWith("== MainMenu ==", screen);
            Assert.Contains("Ali Yılmaz", screen);
            Assert.Contains("*menu_home_selected*", screen);
            // After sign-in the user id, the e-mail and the tenant's file root are stored.
            Assert.Equal(42, AppSettings.USERID);
            Assert.Equal("ali@sampletenant.example", AppSettings.USEREMAILADDRESS);
            Assert.Equal("https://sampletenant.tenant.example/", AppConstants.EnvSettings.FileRootPath);
        }

        [Fact]
        public void ASignedInStartRenewsTheTokenAndFetchesSettingsAndANewVersionSignsOut()
        {
            SignIn();
            var token = AppSettings.USERACCESSTOKEN;
            // The file root is changed on the server to show that the next start fetches the
            // tenant's settings again.
            lock (Server.State)
                Server.State.Tenants[0].FileRootPath = "https://files.sampletenant.example/";

            Phone.Launch(typeof(MainActivity));
            Assert.StartsWith("== MainMenu ==", Screen.Render());
            // A different token shows that the start renewed it.
            Assert.NotEqual(token, AppSettings.USERACCESSTOKEN);
            Assert.Equal("https://files.sampletenant.example/", AppConstants.EnvSettings.FileRootPath);

            AppSettings.APPVERSION = "0.9";
            Phone.Launch(typeof(MainActivity));
            Assert.StartsWith("== Login ==", Screen.Render());
            Assert.Equal(-1, AppSettings.USERID);
            Assert.Equal(XamExtensions.GetAppVersion(), AppSettings.APPVERSION);
        }

        [Fact]
        public void AFailedRenewalAtAStartSignsOutToLogin()
        {
            SignIn();
            // A changed server password means the stored credentials can no longer renew the
            // token.
            lock (Server.State)
                Ali.Password = "Baska123";

            Phone.Launch(typeof(MainActivity));

            Assert.StartsWith("== Login ==", Screen.Render());
            Assert.Equal(-1, AppSettings.USERID);
            // Signing out clears the token to an empty string and sets the user id to -1.
            Assert.Equal("", AppSettings.USERACCESSTOKEN);
        }

        [Fact]
        public void OfflineLoginAsksToCheckAndFetchesTheTenantOnceOnline()
        {
            Environment.SetEnvironmentVariable("DORDANOR_OFFLINE", "1");
            Phone.Launch(typeof(MainActivity));
            // While offline, the check shows a dialog with Kapat, and the tenant's contact stays
            // empty.
            Screen.Tap("Kontrol Et");
            Assert.Contains("[Kapat]", Screen.Render());
            Assert.Equal("", AppSettings.TENANTCONTACT);

            Environment.SetEnvironmentVariable("DORDANOR_OFFLINE", null);
            Screen.Tap("Kontrol Et");
            Assert.Equal(Server.State.Tenants[0].Contact, AppSettings.TENANTCONTACT);

            Screen.Type("entryUsername", "ali");
            Screen.Type("entryPassword", "wrong");
            // Once the app is online, a wrong password gets the login error with Tamam, not the
            // offline dialog with Kapat.
            Screen.Tap("Giriş Yap");
            var dialog = Screen.Render();
            Assert.Contains("[Tamam]", dialog);
            Assert.DoesNotContain("[Kapat]", dialog);
        }

        [Fact]
        public void RegisterAndEDevletOpenTheBrowser()
        {
            Phone.Launch(typeof(MainActivity));
            Screen.Tap("Üye Ol");
            // TakeOpened returns the links opened since its last call. The register link is built
            // from the tenant's file root.
            Assert.Equal(new[] { "https://sampletenant.tenant.example/Account/Register" }, Phone.TakeOpened());

            Phone.Launch(typeof(MainActivity));
            Screen.Tap("e-Devlet ile Başvur");
            Assert.Equal(new[] { "https://turkiye.gov.tr/afad-gonulluluk-basvurusu-ve-takibi" }, Phone.TakeOpened());
        }

        [Fact]
        public void ResetPasswordRefusesAnInvalidEMailAndSendsATokenToAKnownOne()
        {
            Phone.Launch(typeof(MainActivity));
            Screen.Tap("Şifre Şifırla");
            // "ali@" is refused on the phone with a toast.
            Screen.Type("entryEmailAddress", "ali@");
            Screen.Tap("Şifre Şifırla");
            Assert.Contains("(toast) Geçerli Bit E-Posta Adresi Giriniz", Screen.Render());

            Screen.Type("entryEmailAddress", "ali@sampletenant.example");
            Screen.Tap("Şifre Şifırla");
            Assert.Contains(MobileResource.SifreSifirlamaIslemiEpostaAdresinizeGonderilmistir, Screen.Render());
            // A known address makes the server store a reset code for ali.
            Assert.NotNull(Ali.PasswordResetCode);

            Screen.Tap("Tamam");
            Assert.StartsWith("== Login ==", Screen.Render());
        }

        [Fact]
        public void TheTabBarShowsTheRenderersIconsItsCentreReturnsHomeAndBackTwiceExits()
        {
            SignIn();
            // The selected tab is shown between stars. On home, the centre icon is
            // menu_home_selected.
            Assert.Contains("tabs: menu_user_icon | menu_contact_icon | *menu_home_selected* | menu_settings_icon | menu_exit_icon", Screen.Render());
            Screen.Tap("Sanal Sınıflarım");
            Assert.StartsWith("== VirtualClassListPage", Screen.Render());
            Screen.Tap("menu_home_selected");
            Assert.StartsWith("== MainMenu ==", Screen.Render());

            Screen.Tap("Profil");
            // On another tab, the centre icon becomes menu_home, and tapping it returns home.
            Assert.Contains("tabs: *menu_profile_icon_selected* | menu_contact_icon | menu_home | menu_settings_icon | menu_exit_icon", Screen.Render());
            Screen.Tap("menu_home");
            Assert.StartsWith("== MainMenu ==", Screen.Render());

            // The first back press only warns with a toast, and the second one finishes the
            // activity.
            Screen.Back();
            Assert.Contains("(toast) Çıkmak için tekrar basın", Screen.Render());
            Screen.Back();
            Assert.True(Phone.Activity.IsFinishing);
        }

        [Fact]
        public void OfflineHomeMenuWarnsUntilTheNetworkIsBack()
        {
            SignIn();
            Environment.SetEnvironmentVariable("DORDANOR_OFFLINE", "1");
            Phone.Launch(typeof(MainActivity));
            Screen.Tap("Kontrol Et");
            Assert.Contains(MobileResource.InterneteBagliDegilsiniz_BaglantiAyarlarniziKontrolEtmelisiniz, Screen.Render());

            Environment.SetEnvironmentVariable("DORDANOR_OFFLINE", null);
            Screen.Tap("Kontrol Et");
            Assert.DoesNotContain(MobileResource.InterneteBagliDegilsiniz_BaglantiAyarlarniziKontrolEtmelisiniz, Screen.Render());
            // The profile tab's load failed offline and tries again half a second later; it must not land in the next test.
            System.Threading.Thread.Sleep(500);
            Phone.RunUntilIdle();
        }

        [Fact]
        public void TheContactTabShowsTheTenantsContactAndItsLinksOpenThePhoneApps()
        {
            SignIn();
            Screen.Tap("iletişim");
            // The contact page is web content, marked (web) in the render.
            Assert.Contains("(web) Contact Phone: +90 212 000 00 00", Screen.Render());

            Screen.Tap("+90 212 000 00 00");
            Screen.Tap("academy@sampletenant.example");
            // The phone link drops the spaces of the displayed number to form its tel: link.
            Assert.Equal(new[] { "tel:+902120000000", "mailto:academy@sampletenant.example" }, Phone.TakeOpened());

            Screen.Tap("buttonBack");
            Assert.StartsWith("== MainMenu ==", Screen.Render());
        }

        [Fact]
        public void ProfileShowsTheScoreAndChangesThePasswordThenLogoutAndTheNewPasswordSignsIn()
        {
            SignIn();
            Screen.Tap("Profil");
            var profile = Screen.Render();
            // The profile shows the score and the phone number.
            Assert.Contains("Puan: 120", profile);
            Assert.Contains("+905551112233", profile);

            Screen.Tap("Şifremi Değiştir");
            Screen.Type("entryOldPassword", "Ali123");
            Screen.Type("entryNewPassword", "Yeni123");
            Screen.Type("entryNewPasswordAgain", "Yeni123");
            Screen.Tap("Kaydet");
            Assert.Contains(MobileResource.SifrenizDegistirildi, Screen.Render());
            Assert.Equal("Yeni123", Ali.Password);
            // The new password is stored on the phone as well as on the server.
            Assert.Equal("Yeni123", AppSettings.USERPASSWORD);

            Screen.Tap("Tamam");
            // Two back presses leave the password screen and the profile, so the exit tab can be
            // tapped.
            Screen.Back();
            Screen.Back();
            Screen.Tap("Çıkış");
            Screen.Tap("Çıkış Yap");
            Assert.StartsWith("== Login ==", Screen.Render());
            Assert.Equal(-1, AppSettings.USERID);

            Screen.Type("entryUsername", "ali");
            Screen.Type("entryPassword", "Yeni123");
            Screen.Tap("Giriş Yap");
            Assert.StartsWith("== MainMenu ==", Screen.Render());
        }

        [Fact]
        public void ALeftOverTokenDoesNotSkipThePasswordCheck()
        {
            SignIn();
            var token = AppSettings.USERACCESSTOKEN;
            Screen.Tap("Çıkış");
            Screen.Tap("Çıkış Yap");
            // The old token is put back after logout to show that signing in does not reuse it.
            AppSettings.USERACCESSTOKEN = token;

            Screen.Type("entryUsername", "ayse");
            Screen.Type("entryPassword", "Ayse123");
            Screen.Tap("Giriş Yap");

            // Signing in as ayse yields ayse (id 43), not ali, so the typed password was checked.
            Assert.Contains("Ayşe Demir", Screen.Render());
            Assert.Equal(43, AppSettings.USERID);
        }
    }

    /// <summary>The rules the sign-in jobs rest on: password rules, token renewal and retries of the service calls.</summary>
    public class SignInRuleTests : LmsBackend
    {
        /// <summary>
        /// The count is read under lock because the server's threads change Sessions.
        /// </summary>
        int SessionCount { get { lock (Server.State) return Server.State.Sessions.Count; } }

        /// <summary>
        /// Each row gives the old password, the new one, the repeat and the expected refusal as a
        /// MobileResource property name. "PasswordMismatch" names no property and stands for the
        /// server's own refusal text.
        /// </summary>
        [Theory]
        [InlineData("Ali123", "Yeni123", "Yeni124", nameof(MobileResource.YazdiginizSifrelerAyniDegil))]
        [InlineData("Ali123", "Ali123", "Ali123", nameof(MobileResource.YeniSifrenizEskiSifrenizIleAyniOlamaz))]
        [InlineData("Ali123", "Ye12", "Ye12", nameof(MobileResource.SifrenizEnAz6EnFazla16KarakterOlmalidir))]
        [InlineData("Ali123", "Yenisifre", "Yenisifre", nameof(MobileResource.SifrenizEnAz1Harfve1RakamIcermelidir))]
        [InlineData("Ali123", "yeni123", "yeni123", nameof(MobileResource.SifreBuyukHarfIcermeli))]
        [InlineData("Yanlis1", "Yeni123", "Yeni123", "PasswordMismatch")]
        public void ChangePasswordRefusesWhatBreaksItsOrTheServersRules(string old, string password, string again, string refusal)
        {
            SignIn();
            // In this test, the settings tab opens the password fields directly.
            Screen.Tap("Ayarlar");
            Screen.Type("entryOldPassword", old);
            Screen.Type("entryNewPassword", password);
            Screen.Type("entryNewPasswordAgain", again);
            Screen.Tap("Kaydet");

            // GetProperty returns null for a name with no property, so ?. and ?? fall back to
            // matching the literal text.
            Assert.Contains(typeof(MobileResource).GetProperty(refusal)?.GetValue(null) as string ?? refusal, Screen.Render());
            // The server password is left unchanged for every row.
            Assert.Equal("Ali123", Server.State.Users.First(u => u.Id == 42).Password);
        }

        [Fact]
        public void ARevokedTokenIsRenewedOnceAndTheCallRetried()
        {
            SignIn();
            lock (Server.State)
                Server.State.Sessions.Clear();

            var profile = UserController.GetUserSimpleProfile().GetAwaiter().GetResult();

            Assert.True(profile.success);
            Assert.Equal(42, profile.result.Id);
            // One session afterwards means exactly one renewal happened before the call was
            // retried.
            Assert.Equal(1, SessionCount);
            Assert.True(Server.State.Sessions.ContainsKey(AppSettings.USERACCESSTOKEN));
        }

        [Fact]
        public void AServerErrorIsReturnedAtOnceAndOtherFailuresAreTriedOnceMoreWithANewToken()
        {
            SignIn();
            var sessions = SessionCount;

            // A server error is returned as it is, and the unchanged session count shows that no
            // renewal happened.
            var refused = UserController.GetUserScore(999).GetAwaiter().GetResult();
            Assert.Equal("There is no user with id 999", refused.error.message);
            Assert.Equal(sessions, SessionCount);

            // An unknown service fails, returns SERVICE_ERROR and costs one renewal, so the count
            // is sessions + 1.
            var missing = EnvControllerBase.PostToIdeaServiceWithEncryptedData<string>("mobile/NoSuchService", 1).GetAwaiter().GetResult();
            Assert.False(missing.success);
            Assert.Equal(AppConstants.SERVICE_ERROR, missing.error.message);
            Assert.Equal(sessions + 1, SessionCount);

            // With maxTryCount 3 the count rises by two more, to sessions + 3. The last failure is
            // thrown as a FlurlHttpException instead of being returned.
            Assert.Throws<FlurlHttpException>(() => EnvControllerBase.GetFromIdeaService<string>("mobile/NoSuchService", maxTryCount: 3).GetAwaiter().GetResult());
            Assert.Equal(sessions + 3, SessionCount);
        }
    }
}
