using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using LmsServer;

namespace DordaNor.Tests
{
    /// <summary>The learning platform's replacement started in-process on a free port, the phone's network pointed at it, on an empty data folder.</summary>
    public abstract class LmsBackend : IDisposable
    {
        protected readonly Lms Server;

        protected LmsBackend()
        {
            Environment.SetEnvironmentVariable("DORDANOR_DATA", Path.Combine(Path.GetTempPath(), "dordanor-" + Guid.NewGuid()));
            Environment.SetEnvironmentVariable("LANG", "tr_TR.UTF-8");
            Environment.SetEnvironmentVariable("DORDANOR_OFFLINE", null);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = Lms.Start(url);
            Environment.SetEnvironmentVariable("DORDANOR_SERVER", url);
        }

        public void Dispose() => Server.Dispose();
    }
}
