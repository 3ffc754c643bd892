// Replacement for the Best HTTP plug-in's HTTPRequest: the members the scripts call, sent over System.Net.Http.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut,
    }

    /// <summary>
    /// One HTTP request. Send runs it on a Task through HTTPManager's shared HttpClient; every state
    /// change the caller sees and every callback happen on the main thread (UnityEngine.PlayerLoop.Post).
    /// With UseStreaming the body arrives in StreamFragmentSize pieces: the callback runs with State
    /// Processing for each batch, then once with State Finished and Response.IsStreamingFinished true.
    /// Abort reports State Aborted; no answer reports Error, ConnectionTimedOut or TimedOut, with
    /// Response null. file:// URIs are read from disk (200, or 404 when the file is missing).
    /// </summary>
    public class HTTPRequest : IDisposable
    {
        public HTTPMethods MethodType;
        public byte[] RawData;
        public bool IsKeepAlive;
        // There is no local cache here, so the flag is only kept.
        public bool DisableCache;
        public bool UseStreaming;
        public int StreamFragmentSize = 4 * 1024;
        // Limits the wait for the answer and for each read of the body.
        public TimeSpan Timeout = TimeSpan.FromSeconds(60);
        public OnRequestFinishedDelegate Callback;

        public Uri Uri { get; private set; }
        public Uri CurrentUri { get; private set; }
        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }

        private readonly List<KeyValuePair<string, string>> _Headers = new List<KeyValuePair<string, string>>();
        private CancellationTokenSource _AbortCts;
        // Counts the sends, so results of an earlier send are dropped.
        private int _SendId;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
            : this(uri, HTTPMethods.Get, true, false, callback)
        {
        }

        public HTTPRequest(Uri uri, bool isKeepAlive, bool disableCache, OnRequestFinishedDelegate callback)
            : this(uri, HTTPMethods.Get, isKeepAlive, disableCache, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            CurrentUri = uri;
            MethodType = methodType;
            IsKeepAlive = isKeepAlive;
            DisableCache = disableCache;
            Callback = callback;
            State = HTTPRequestStates.Initial;
        }

        public void AddHeader(string name, string value)
        {
            _Headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public void SetHeader(string name, string value)
        {
            _Headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            AddHeader(name, value);
        }

        /// <summary>Asks for the body from firstBytePos to the end ("Range: bytes=N-").</summary>
        public void SetRangeHeader(long firstBytePos)
        {
            SetHeader("Range", "bytes=" + firstBytePos + "-");
        }

        /// <summary>Starts the request; a request already on its way is left alone.</summary>
        public HTTPRequest Send()
        {
            if (State == HTTPRequestStates.Queued || State == HTTPRequestStates.Processing)
            {
                return this;
            }
            State = HTTPRequestStates.Queued;
            Response = null;
            CurrentUri = Uri;
            _AbortCts = new CancellationTokenSource();
            int sendId = ++_SendId;
            HttpRequestMessage message = Uri.IsFile ? null : BuildMessage();
            CancellationTokenSource abortCts = _AbortCts;
            Task.Run(() => RunAsync(message, sendId, abortCts));
            return this;
        }

        /// <summary>Cancels a request on its way; the callback then gets State Aborted and no response.</summary>
        public void Abort()
        {
            if (State != HTTPRequestStates.Queued && State != HTTPRequestStates.Processing)
            {
                return;
            }
            _AbortCts.Cancel();
            State = HTTPRequestStates.Aborted;
            Response = null;
            int sendId = _SendId;
            UnityEngine.PlayerLoop.Post(() => {
                if (sendId == _SendId && State == HTTPRequestStates.Aborted && Callback != null)
                {
                    Callback(this, null);
                }
            });
        }

        public void Dispose()
        {
            if (_AbortCts != null)
            {
                _AbortCts.Cancel();
            }
            if (Response != null)
            {
                Response.Dispose();
            }
        }

        private HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(ToHttpMethod(MethodType), Uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            if (!IsKeepAlive)
            {
                message.Headers.ConnectionClose = true;
            }
            // A content header added without RawData is dropped; Best HTTP sends every added
            // header as given.
            foreach (KeyValuePair<string, string> header in _Headers)
            {
                // Content headers (Content-Type...) are refused on the request and go on the body.
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        private static HttpMethod ToHttpMethod(HTTPMethods method)
        {
            switch (method)
            {
                case HTTPMethods.Head: return HttpMethod.Head;
                case HTTPMethods.Post: return HttpMethod.Post;
                case HTTPMethods.Put: return HttpMethod.Put;
                case HTTPMethods.Delete: return HttpMethod.Delete;
                case HTTPMethods.Patch: return HttpMethod.Patch;
                case HTTPMethods.Merge: return new HttpMethod("MERGE");
                default: return HttpMethod.Get;
            }
        }

        // Runs on a worker thread: touches only the new response, then posts the outcome.
        private async Task RunAsync(HttpRequestMessage message, int sendId, CancellationTokenSource abortCts)
        {
            CancellationTokenSource timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(abortCts.Token);
            HttpResponseMessage answer = null;
            try
            {
                HTTPResponse response;
                Stream body;
                if (message == null)
                {
                    response = ReadFile(Uri.LocalPath, out body);
                }
                else
                {
                    timeoutCts.CancelAfter(Timeout);
                    answer = await HTTPManager.Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, timeoutCts.Token);
                    response = new HTTPResponse(answer);
                    body = await answer.Content.ReadAsStreamAsync(timeoutCts.Token);
                }
                Uri finalUri = answer != null && answer.RequestMessage != null ? answer.RequestMessage.RequestUri : Uri;
                bool bStream = UseStreaming && response.IsSuccess;
                int fragmentSize = StreamFragmentSize > 0 ? StreamFragmentSize : 4 * 1024;
                MemoryStream whole = bStream ? null : new MemoryStream();
                byte[] buffer = new byte[fragmentSize];
                using (body)
                {
                    while (true)
                    {
                        int filled = 0;
                        int read = 1;
                        while (filled < buffer.Length && read > 0)
                        {
                            // Each read restarts the timer, unlike Best HTTP, whose Timeout bounds
                            // the whole request after connecting, so a steady slow download never
                            // times out here.
                            timeoutCts.CancelAfter(Timeout);
                            read = await body.ReadAsync(buffer, filled, buffer.Length - filled, timeoutCts.Token);
                            filled += read;
                        }
                        if (filled > 0)
                        {
                            if (bStream)
                            {
                                Array.Resize(ref buffer, filled);
                                if (response.AddFragment(buffer))
                                {
                                    UnityEngine.PlayerLoop.Post(() => DeliverFragments(sendId, response));
                                }
                                // The piece now belongs to the response.
                                buffer = new byte[fragmentSize];
                            }
                            else
                            {
                                whole.Write(buffer, 0, filled);
                            }
                        }
                        if (read == 0)
                        {
                            break;
                        }
                    }
                }
                if (whole != null)
                {
                    response.Data = whole.ToArray();
                }
                UnityEngine.PlayerLoop.Post(() => Complete(sendId, HTTPRequestStates.Finished, response, finalUri));
            }
            catch (Exception ex)
            {
                if (abortCts.IsCancellationRequested)
                {
                    // Abort (or Dispose) already took care of the outcome.
                    return;
                }
                HTTPRequestStates state = HTTPRequestStates.Error;
                if (ex is OperationCanceledException && timeoutCts.IsCancellationRequested)
                {
                    state = HTTPRequestStates.TimedOut;
                }
                for (Exception inner = ex; inner != null; inner = inner.InnerException)
                {
                    if (inner is TimeoutException)
                    {
                        state = HTTPRequestStates.ConnectionTimedOut;
                    }
                }
                UnityEngine.PlayerLoop.Post(() => Complete(sendId, state, null, Uri));
            }
            finally
            {
                timeoutCts.Dispose();
                if (answer != null)
                {
                    answer.Dispose();
                }
                if (message != null)
                {
                    message.Dispose();
                }
            }
        }

        private static HTTPResponse ReadFile(string path, out Stream body)
        {
            if (!File.Exists(path))
            {
                body = new MemoryStream();
                return new HTTPResponse(404);
            }
            body = File.OpenRead(path);
            return new HTTPResponse(200);
        }

        // Main thread.
        private void DeliverFragments(int sendId, HTTPResponse response)
        {
            response.TakeDeliveryTurn();
            if (sendId != _SendId || (State != HTTPRequestStates.Queued && State != HTTPRequestStates.Processing))
            {
                return;
            }
            State = HTTPRequestStates.Processing;
            Response = response;
            if (Callback != null)
            {
                Callback(this, response);
            }
        }

        // Main thread.
        private void Complete(int sendId, HTTPRequestStates state, HTTPResponse response, Uri finalUri)
        {
            if (sendId != _SendId || (State != HTTPRequestStates.Queued && State != HTTPRequestStates.Processing))
            {
                return;
            }
            if (response != null)
            {
                response.IsStreamingFinished = true;
            }
            State = state;
            Response = response;
            CurrentUri = finalUri;
            if (Callback != null)
            {
                Callback(this, response);
            }
        }
    }
}
