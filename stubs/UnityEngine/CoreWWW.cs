// Stand-in for Unity's UnityEngine.WWW (the engine is not rebuilt): a real http(s)/file read on a background task.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // A coroutine that yields it waits until isDone.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient _Client = new HttpClient();

        private readonly CancellationTokenSource _Cancel = new CancellationTokenSource();
        private volatile bool _bDone;
        private byte[] _Bytes;
        private long _Received;
        private long _Length = -1;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() => Fetch(url));
        }

        public string url { get; private set; }

        public bool isDone { get { return _bDone; } }

        public override bool keepWaiting { get { return !_bDone; } }

        public float progress
        {
            get
            {
                if (_bDone) return 1f;
                long len = Interlocked.Read(ref _Length);
                return len > 0 ? (float)Interlocked.Read(ref _Received) / len : 0f;
            }
        }

        public byte[] bytes { get { return _bDone && _Bytes != null ? _Bytes : new byte[0]; } }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(bytes);
        }

        // Audio is not decoded: the clip stands for the downloaded data (null when nothing arrived).
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            if (Interlocked.Read(ref _Received) <= 0) return null;
            return AudioClip.Create(url, 0, 1, 44100, stream);
        }

        public void Dispose()
        {
            _Cancel.Cancel();
        }

        private async Task Fetch(string address)
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    byte[] data = await File.ReadAllBytesAsync(uri.LocalPath, _Cancel.Token);
                    Interlocked.Exchange(ref _Length, data.Length);
                    Interlocked.Exchange(ref _Received, data.Length);
                    _Bytes = data;
                }
                else
                {
                    using (HttpResponseMessage resp = await _Client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, _Cancel.Token))
                    {
                        Interlocked.Exchange(ref _Length, resp.Content.Headers.ContentLength ?? -1);
                        using (Stream s = await resp.Content.ReadAsStreamAsync(_Cancel.Token))
                        using (MemoryStream ms = new MemoryStream())
                        {
                            byte[] buf = new byte[81920];
                            int n;
                            while ((n = await s.ReadAsync(buf, 0, buf.Length, _Cancel.Token)) > 0)
                            {
                                ms.Write(buf, 0, n);
                                Interlocked.Add(ref _Received, n);
                            }
                            _Bytes = ms.ToArray();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A failed read ends with no bytes.
            }
            _bDone = true;
        }
    }
}
