// Replacement for the Best HTTP plug-in's HTTPManager: the one shared HttpClient behind every request.
using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    public static class HTTPManager
    {
        internal static readonly HttpRequestOptionsKey<TimeSpan> ConnectTimeoutOption = new HttpRequestOptionsKey<TimeSpan>("BestHTTP.ConnectTimeout");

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
                handler.ConnectCallback = ConnectAsync;
                _Client = new HttpClient(handler);
                // Each request applies its own Timeout.
                _Client.Timeout = Timeout.InfiniteTimeSpan;
            }
        }

        internal class ConnectTimeoutException : TimeoutException
        {
            public ConnectTimeoutException() : base("connect timed out")
            {
            }
        }

        // Opens the TCP connection within the ConnectTimeout of the request that asked for it.
        private static async ValueTask<System.IO.Stream> ConnectAsync(SocketsHttpConnectionContext context, CancellationToken token)
        {
            TimeSpan connectTimeout;
            if (!context.InitialRequestMessage.Options.TryGetValue(ConnectTimeoutOption, out connectTimeout))
            {
                connectTimeout = TimeSpan.FromSeconds(20);
            }
            Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
            using (CancellationTokenSource timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                timeoutCts.CancelAfter(connectTimeout);
                try
                {
                    await socket.ConnectAsync(context.DnsEndPoint, timeoutCts.Token);
                }
                catch (OperationCanceledException) when (!token.IsCancellationRequested)
                {
                    socket.Dispose();
                    throw new ConnectTimeoutException();
                }
                catch
                {
                    socket.Dispose();
                    throw;
                }
            }
            return new NetworkStream(socket, true);
        }
    }

    /// <summary>Named by HTTPTypes.cs only; connections are pooled inside HttpClient.</summary>
    public class ConnectionBase
    {
    }
}
