using DordaNor.Droid;
using DordaNor.libs;
using StandIn;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>Jobs L1-L12 from the start: MainActivity on the stand-in phone, the learning platform's replacement in-process.</summary>
    public class SignInTests : LmsBackend
    {
        [Fact]
        public void WrongPasswordIsRefusedAndTheRightOneOpensTheTabs()
        {
            Phone.Launch(typeof(MainActivity));
            Screen.Type("entryUsername", "ali");
            Screen.Type("entryPassword", "wrong");
            Screen.Tap("Giriş Yap");
            Assert.Contains("Kullanıcı Adınız Veya Şifrenizi Yanlış girdiniz", Screen.Render());
            Screen.Tap("Tamam");

            Screen.Type("entryPassword", "Ali123");
            Screen.Tap("Giriş Yap");

            var screen = Screen.Render();
            Assert.StartsWith("== MainMenu ==", screen);
            Assert.Contains("Ali Yılmaz", screen);
            Assert.Contains("*menu_home_selected*", screen);
            Assert.Equal(42, AppSettings.USERID);
        }
    }
}
