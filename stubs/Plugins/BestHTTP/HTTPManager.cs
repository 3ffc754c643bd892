// Replacement for the Best HTTP plug-in's HTTPManager: the one shared HttpClient behind every request.
using System;
using System.Net.Http;
using System.Threading;

namespace BestHTTP
{
    public static class HTTPManager
    {
        private static readonly object _Lock = new object();
        private static HttpClient _Client;

        internal static HttpClient Client
        {
            get
            {
                Setup();
                return _Client;
            }
        }

        /// <summary>Creates the shared client (once); requests also call it on first use.</summary>
        public static void Setup()
        {
            lock (_Lock)
            {
                if (_Client != null)
                {
                    return;
                }
                SocketsHttpHandler handler = new SocketsHttpHandler();
                // A connect that times out fails with a TimeoutException inside (HTTPRequest reports ConnectionTimedOut).
                handler.ConnectTimeout = TimeSpan.FromSeconds(20);
                _Client = new HttpClient(handler);
                // Each request applies its own Timeout.
                _Client.Timeout = Timeout.InfiniteTimeSpan;
            }
        }
    }

    /// <summary>Named by HTTPTypes.cs only; connections are pooled inside HttpClient.</summary>
    public class ConnectionBase
    {
    }
}
