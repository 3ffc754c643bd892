using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace BestHTTP
{
    /// <summary>
    /// One request whose outcome reaches the caller as a SimpleHttpResult together with ReqId:
    /// a 2xx answer is Success, a 4xx answer FailedFor400, no answer (or any other status)
    /// FailedForNetwork, and Abort gives Abort. The request is built on Send, so the method,
    /// fields and headers set before it are all used. Fields go into the query string for
    /// GET/HEAD/DELETE and into a form-urlencoded body for the other methods.
    /// </summary>
    public class SimpleHttpReq
    {
        // Ids of requests made without a tag count up from 1; HttpApiUtils passes its own ids.
        private static int _LastReqId;

        public int ReqId { get; private set; }

        private readonly Uri _Uri;
        private readonly bool _bKeepAlive;
        private readonly bool _bDisableCache;
        private readonly SimpleHttpCallback _Callback;
        private HTTPMethods _MethodType = HTTPMethods.Get;
        private readonly List<KeyValuePair<string, string>> _Fields = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> _Headers = new List<KeyValuePair<string, string>>();
        private HTTPRequest _Request;

        public SimpleHttpReq(Uri uri, bool keepAlive, bool disableCache, SimpleHttpCallback callback)
        {
            ReqId = Interlocked.Increment(ref _LastReqId);
            _Uri = uri;
            _bKeepAlive = keepAlive;
            _bDisableCache = disableCache;
            _Callback = callback;
        }

        public SimpleHttpReq(Uri uri, SimpleHttpCallback callback, int tag)
        {
            ReqId = tag;
            _Uri = uri;
            _bKeepAlive = true;
            _bDisableCache = false;
            _Callback = callback;
        }

        public void SetMethodType(HTTPMethods methodType)
        {
            _MethodType = methodType;
        }

        public void AddField(string key, string value)
        {
            _Fields.Add(new KeyValuePair<string, string>(key, value));
        }

        public void AddHeader(string key, string value)
        {
            _Headers.Add(new KeyValuePair<string, string>(key, value));
        }

        /// <summary>
        /// Sends the request; bLog writes the method and URL to the log first (the asset
        /// downloaders pass false).
        /// </summary>
        public void Send(bool bLog = true)
        {
            if (_Request == null)
            {
                _Request = BuildRequest();
            }
            if (bLog)
            {
                BelnoRex.Log("http", _MethodType + " " + _Request.Uri.AbsoluteUri);
            }
            _Request.Send();
        }

        /// <summary>Aborting before Send does nothing; afterwards the callback gets Abort.</summary>
        public void Abort()
        {
            if (_Request != null)
            {
                _Request.Abort();
            }
        }

        private HTTPRequest BuildRequest()
        {
            Uri uri = _Uri;
            string form = EncodeFields();
            bool bFieldsInQuery = _MethodType == HTTPMethods.Get || _MethodType == HTTPMethods.Head || _MethodType == HTTPMethods.Delete;
            if (form != null && bFieldsInQuery)
            {
                UriBuilder builder = new UriBuilder(_Uri);
                string query = builder.Query.TrimStart('?');
                builder.Query = query.Length > 0 ? query + "&" + form : form;
                uri = builder.Uri;
            }

            HTTPRequest request = new HTTPRequest(uri, _MethodType, _bKeepAlive, _bDisableCache, OnRequestFinished);
            foreach (KeyValuePair<string, string> header in _Headers)
            {
                request.AddHeader(header.Key, header.Value);
            }
            if (form != null && !bFieldsInQuery)
            {
                request.RawData = Encoding.UTF8.GetBytes(form);
                request.SetHeader("Content-Type", "application/x-www-form-urlencoded");
            }
            return request;
        }

        private string EncodeFields()
        {
            if (_Fields.Count == 0)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> field in _Fields)
            {
                if (sb.Length > 0)
                {
                    sb.Append('&');
                }
                sb.Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value ?? string.Empty));
            }
            return sb.ToString();
        }

        private void OnRequestFinished(HTTPRequest request, HTTPResponse response)
        {
            SimpleHttpResult result;
            if (request.State == HTTPRequestStates.Aborted)
            {
                result = SimpleHttpResult.Abort;
            }
            else if (request.State != HTTPRequestStates.Finished || response == null)
            {
                result = SimpleHttpResult.FailedForNetwork;
            }
            else if (response.IsSuccess)
            {
                result = SimpleHttpResult.Success;
            }
            else if (response.StatusCode >= 400 && response.StatusCode < 500)
            {
                result = SimpleHttpResult.FailedFor400;
            }
            else
            {
                result = SimpleHttpResult.FailedForNetwork;
            }

            if (_Callback != null)
            {
                _Callback(result, response, ReqId);
            }
        }
    }
}
