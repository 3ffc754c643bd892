// Replacement for the Best HTTP plug-in's HTTPResponse: the members the scripts call.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace BestHTTP
{
    /// <summary>
    /// Status, headers (names lower-cased, looked up in any case) and body of one answer. Without
    /// streaming the whole body is in Data; with streaming it comes through GetStreamedFragments.
    /// </summary>
    public class HTTPResponse : IDisposable
    {
        public int StatusCode { get; private set; }
        public Dictionary<string, List<string>> Headers { get; private set; }
        public byte[] Data { get; internal set; }
        public bool IsStreamingFinished { get; internal set; }

        public bool IsSuccess
        {
            get { return StatusCode >= 200 && StatusCode < 300; }
        }

        public string DataAsText
        {
            get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
        }

        private UnityEngine.Texture2D _Texture;

        /// <summary>The body decoded as an image (made once, on first use); null without a body.</summary>
        public UnityEngine.Texture2D DataAsTexture2D
        {
            get
            {
                if (_Texture == null && Data != null && Data.Length > 0)
                {
                    _Texture = new UnityEngine.Texture2D(0, 0);
                    _Texture.LoadImage(Data);
                }
                return _Texture;
            }
        }

        private readonly object _Lock = new object();
        private List<byte[]> _Fragments = new List<byte[]>();
        private bool _bDeliveryPosted;

        internal HTTPResponse(int statusCode)
        {
            StatusCode = statusCode;
            Headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        }

        internal HTTPResponse(HttpResponseMessage answer)
            : this((int)answer.StatusCode)
        {
            foreach (KeyValuePair<string, IEnumerable<string>> header in answer.Headers)
            {
                AddHeader(header.Key, header.Value);
            }
            foreach (KeyValuePair<string, IEnumerable<string>> header in answer.Content.Headers)
            {
                AddHeader(header.Key, header.Value);
            }
        }

        private void AddHeader(string name, IEnumerable<string> values)
        {
            List<string> list;
            if (!Headers.TryGetValue(name, out list))
            {
                list = new List<string>();
                Headers.Add(name.ToLowerInvariant(), list);
            }
            list.AddRange(values);
        }

        public List<string> GetHeaderValues(string name)
        {
            List<string> values;
            return Headers.TryGetValue(name, out values) ? values : null;
        }

        public string GetFirstHeaderValue(string name)
        {
            List<string> values = GetHeaderValues(name);
            return values != null && values.Count > 0 ? values[0] : null;
        }

        /// <summary>The streamed pieces that arrived since the last call, in order (empty when none).</summary>
        public List<byte[]> GetStreamedFragments()
        {
            lock (_Lock)
            {
                List<byte[]> pending = _Fragments;
                _Fragments = new List<byte[]>();
                return pending;
            }
        }

        // Worker thread: true when a delivery has to be posted for this piece.
        internal bool AddFragment(byte[] fragment)
        {
            lock (_Lock)
            {
                _Fragments.Add(fragment);
                if (_bDeliveryPosted)
                {
                    return false;
                }
                _bDeliveryPosted = true;
                return true;
            }
        }

        // Main thread: pieces added from now on need a new delivery.
        internal void TakeDeliveryTurn()
        {
            lock (_Lock)
            {
                _bDeliveryPosted = false;
            }
        }

        public void Dispose()
        {
            Data = null;
            lock (_Lock)
            {
                _Fragments.Clear();
            }
        }
    }
}
