using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Web.Services.Protocols;

namespace ScanLink.Tests
{
    /// <summary>
    /// The web service stand-in (stubs/TslServer) hosted inside the test run: each Start runs the
    /// stand-in's own entry point on a free port of 127.0.0.1, so every test gets one with fresh
    /// state (the data files next to the tests: load plans, statuses, open movements, update).
    /// </summary>
    internal static class StandIn
    {
        /// <summary>
        /// Starts a stand-in and gives back the URL to enter in the settings.
        /// </summary>
        public static string Start()
        {
            int port = FreePort();
            MethodInfo main = Assembly.Load("TslServer").EntryPoint;
            Thread server = new Thread(delegate () { main.Invoke(null, new object[] { new string[] { port.ToString() } }); });
            server.IsBackground = true;
            server.Start();
            string url = "http://127.0.0.1:" + port + "/tsl/";
            // Ready once it answers a whole HTTP exchange (any status), on a connection not kept.
            for (int i = 0; i < 100; i++)
            {
                HttpWebRequest probe = (HttpWebRequest)WebRequest.Create(url);
                probe.KeepAlive = false;
                try
                {
                    probe.GetResponse().Close();
                    return url;
                }
                catch (WebException ex)
                {
                    if (ex.Response != null)
                    {
                        ex.Response.Close();
                        return url;
                    }
                    Thread.Sleep(50);
                }
            }
            throw new InvalidOperationException("The stand-in did not start on port " + port);
        }

        /// <summary>
        /// The URL of a stand-in that is down: a port of 127.0.0.1 nothing listens on, so every call
        /// gets no reply at all.
        /// </summary>
        public static string Down()
        {
            return "http://127.0.0.1:" + FreePort() + "/tsl/";
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }

    /// <summary>
    /// Points the program at a stand-in for one test, as a user sets it up in About: user name,
    /// location YYZ01, the stand-in's URL, and the web service loaded from them. Dispose puts the
    /// settings, the service's URL, the batch mode, the pending flags and the sort key back.
    /// </summary>
    internal sealed class Online : IDisposable
    {
        public const string Location = "YYZ01";
        public const string User = "tester";
        public readonly string Url;

        private readonly string userName = MyAppSettings.Default.UserName;
        private readonly string location = MyAppSettings.Default.Location;
        private readonly string url = MyAppSettings.Default.URL;
        private readonly bool superUser = MyAppSettings.Default.SuperUser;
        private readonly string serviceUrl = Global.webService.Url;
        private readonly bool batchMode = Global.BatchMode;
        private readonly bool pendingUlds = Global.PendingUlds;
        private readonly bool pendingPkgs = Global.PendingPkgs;
        private readonly DateTime sortDate = Global.SortKey.SortDate;
        private readonly string sortType = Global.SortKey.SortType;

        public Online()
        {
            Url = StandIn.Start();
            MyAppSettings.Default.UserName = User;
            MyAppSettings.Default.Location = Location;
            MyAppSettings.Default.URL = Url;
            Global.LoadConfig();
            Global.BatchMode = false;
        }

        public void Dispose()
        {
            MyAppSettings.Default.UserName = userName;
            MyAppSettings.Default.Location = location;
            MyAppSettings.Default.URL = url;
            MyAppSettings.Default.SuperUser = superUser;
            if (serviceUrl.Length > 0)
                Global.webService.Url = serviceUrl;
            else // an address never set (empty URL setting) reads back empty and cannot be set empty
                typeof(WebClientProtocol).GetField("uri", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Global.webService, null);
            Global.BatchMode = batchMode;
            Global.PendingUlds = pendingUlds;
            Global.PendingPkgs = pendingPkgs;
            Global.SortKey.SortDate = sortDate;
            Global.SortKey.SortType = sortType;
        }
    }
}
