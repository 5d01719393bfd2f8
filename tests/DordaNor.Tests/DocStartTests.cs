using System.IO;
using System.Linq;
using System.Text.Json;
using dordaNor;
using DordaNor.Droid;
using Portal;
using StandIn;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>Jobs D1-D3 from the start: DocCaptureActivity on the stand-in phone, the portal's replacement in-process.</summary>
    public class DocStartTests : PortalBackend
    {
        void Choose(string entry)
        {
            Screen.Menu();
            Screen.Tap(entry);
        }

        [Fact]
        public void StartLoadsTheEmbeddedConfigurationAndShowsMyAccountWhenSignedOut()
        {
            Phone.Launch(typeof(DocCaptureActivity));

            Assert.Equal("1.0", DordaNorApp.FieldsConfig.Version);
            var screen = Screen.Render();
            // Signed out, the app opens on My account with the embedded configuration loaded and
            // no HOME toolbar item.
            Assert.StartsWith("== MyAccountPage: My account ==", screen);
            Assert.DoesNotContain("[toolbar: HOME]", screen);
        }

        [Fact]
        public void MyAccountSignsInInTheChosenLanguageAndAWrongPasswordOrDeadPortalIsAlerted()
        {
            Phone.Launch(typeof(DocCaptureActivity));
            // Index 0 of the picker at #1 leads to LangId 0, whose Polish text the home page then
            // shows.
            Screen.Pick("#1", 0);
            // A dead portal address is alerted as unavailable and, reaching no server, does not
            // appear in SignIns.
            SignIn(address: TestDevice.FreeAddress());
            Assert.Equal("Your portal is not available.", Phone.Alert.Message);
            Screen.Tap("OK");

            SignIn();
            var home = Screen.Render();
            Assert.StartsWith("== HomePage", home);
            Assert.Contains("ZRÓB ZDJĘCIE DOKUMENTU", home);
            Assert.Equal(("jan", 7, 0), (Settings.UserN, Settings.UserID, Settings.LangId));

            Choose("My account");
            // A wrong password clears the stored user name, password and portal address; the
            // portal records the earlier success and this failure, in order.
            SignIn(password: "wrong");
            Assert.Equal("User name or password you entered are not valid.", Phone.Alert.Message);
            Screen.Tap("OK");
            Assert.Equal(("", "", ""), (Settings.UserN, Settings.UserP, Settings.PortalUrl));
            Assert.Equal(new[] { new SignIn("jan", true), new SignIn("jan", false) }, Server.State.SignIns);
        }

        [Fact]
        public void ARememberedPasswordIsKeptOutOfThePreferencesFile()
        {
            Phone.Launch(typeof(DocCaptureActivity));
            SignIn();

            Assert.StartsWith("== HomePage", Screen.Render());
            Assert.Equal("jan123", Settings.UserP);
            // The password is readable through Settings yet absent from settings.json.
            Assert.DoesNotContain("jan123", File.ReadAllText(Path.Combine(Data, "settings.json")));
        }

        [Fact]
        public void MenuSynchronizesTheNewerSettingsKeptAfterARestartHelpsAndDisconnects()
        {
            Phone.Launch(typeof(DocCaptureActivity));
            SignIn();
            Choose("Synchronize");
            Assert.Equal("Synchronization complete.", Phone.Alert.Message);
            Screen.Tap("OK");
            // Each synchronization is recorded as a download by the user.
            Assert.Equal(new[] { "jan" }, Server.State.Downloads);

            // A second launch keeps the synchronized forms, and Help then reports version 1.1 from
            // them.
            Phone.Launch(typeof(DocCaptureActivity));
            Assert.Equal(new[] { "Invoice", "Receipt" }, DordaNorApp.FieldsConfig.Forms.Select(f => f.Name));
            Choose("Help");
            Screen.Tap("OK");
            Choose("Help");
            Assert.Equal("Settings version 1.1\nZallaria\nEmail: support-service@zallaria.com", Phone.Alert.Message);
            Screen.Tap("OK");
            Choose("My account");
            var account = Screen.Render();
            Assert.StartsWith("== MyAccountPage", account);
            Assert.Contains("#1: jan", account);
            Choose("Home");
            Assert.StartsWith("== HomePage", Screen.Render());

            // Disconnect returns to My account and clears the user name.
            Choose("Disconnect");
            Assert.StartsWith("== MyAccountPage", Screen.Render());
            Assert.Equal("", Settings.UserN);
        }

        [Fact]
        public void SynchronizeRunsAgainAfterTheSyncFailedWhileThePortalWasUpdating()
        {
            var jan = Server.State.Find("jan");
            var settings = jan.Settings;
            // An empty settings object on the portal makes synchronization fail with the
            // during-update message, and that attempt still counts as a download.
            jan.Settings = JsonDocument.Parse("{}").RootElement;
            Phone.Launch(typeof(DocCaptureActivity));
            SignIn();
            Choose("Synchronize");
            Assert.Equal("Your portal is during update.\nPlease, try again later.", Phone.Alert.Message);
            Screen.Tap("OK");

            jan.Settings = settings;
            Choose("Synchronize");
            // The ?. lets a missing alert fail the assertion instead of throwing.
            Assert.Equal("Synchronization complete.", Phone.Alert?.Message);
            Screen.Tap("OK");
            Assert.Equal(new[] { "jan", "jan" }, Server.State.Downloads);
        }

        [Fact]
        public void SyncKeepsTheLocalConfigurationWhenThePortalOneIsOlder()
        {
            var jan = Server.State.Find("jan");
            // Replace changes every "1.1" in the settings text, which here is meant to be only the
            // version.
            jan.Settings = JsonDocument.Parse(jan.Settings.GetRawText().Replace("\"1.1\"", "\"0.9\"")).RootElement;
            Phone.Launch(typeof(DocCaptureActivity));
            SignIn();

            Choose("Synchronize");
            Screen.Tap("OK");

            // The older settings are downloaded but not applied: the version stays 1.0 and nothing
            // is stored in Settings.FieldsConfiguration.
            Assert.Equal(new[] { "jan" }, Server.State.Downloads);
            Assert.Equal("1.0", DordaNorApp.FieldsConfig.Version);
            Assert.Equal("", Settings.FieldsConfiguration);
        }
    }
}
