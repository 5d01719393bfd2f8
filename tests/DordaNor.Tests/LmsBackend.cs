using System;
using System.Linq;
using DordaNor.Droid;
using LmsServer;
using StandIn;

namespace DordaNor.Tests
{
    /// <summary>The learning platform's replacement started in-process on a free port, the phone's network pointed at it, on an empty data folder.</summary>
    public abstract class LmsBackend : IDisposable
    {
        protected readonly Lms Server;

        protected LmsBackend()
        {
            TestDevice.NewData();
            Environment.SetEnvironmentVariable("LANG", "tr_TR.UTF-8");
            Environment.SetEnvironmentVariable("DORDANOR_OFFLINE", null);
            Server = Lms.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("DORDANOR_SERVER", Server.App.Urls.First());
        }

        public void Dispose() => Server.Dispose();

        /// <summary>Launches MainActivity and signs in as ali on Login.</summary>
        protected static void SignIn(string password = "Ali123")
        {
            Phone.Launch(typeof(MainActivity));
            Screen.Type("entryUsername", "ali");
            Screen.Type("entryPassword", password);
            Screen.Tap("Giriş Yap");
        }
    }
}
