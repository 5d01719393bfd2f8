using System;
using System.IO;
using Portal;
using StandIn;

namespace DordaNor.Tests
{
    /// <summary>The document portal's replacement started in-process on a free port, on an empty data folder.</summary>
    public abstract class PortalBackend : IDisposable
    {
        protected readonly string Data = TestDevice.NewData();
        protected readonly PortalServer Server;

        protected PortalBackend()
        {
            Server = PortalServer.Start("http://127.0.0.1:0", Path.Combine(Data, "portal"));
        }

        public void Dispose() => Server.Dispose();

        /// <summary>Signs in on My account: user, password, portal address (this portal's by default), LOGIN.</summary>
        protected void SignIn(string login = "jan", string password = "jan123", string address = null)
        {
            Screen.Type("#1", login);
            Screen.Type("#2", password);
            Screen.Type("#3", address ?? Server.Url);
            Screen.Tap("LOGIN");
        }
    }
}
