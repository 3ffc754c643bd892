// Stand-in for Unity's UnityEngine.WWW (the engine is not rebuilt): a real http(s)/file read on a background task.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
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

        // Set when the read fails or the server answers with an error status; null otherwise.
        public string error { get; private set; }

        public byte[] bytes { get { return _bDone && _Bytes != null ? _Bytes : new byte[0]; } }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(bytes);
        }

        // Audio is not decoded: the clip stands for the downloaded data (null when nothing arrived), as long as a
        // WAV's header says, other formats as long as AudioClip.MediaDurationMs.
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            if (Interlocked.Read(ref _Received) <= 0) return null;
            int channels, frequency, samples;
            if (!ReadWavHeader(bytes, out channels, out frequency, out samples))
            {
                channels = 1;
                frequency = 44100;
                samples = (int)((long)AudioClip.MediaDurationMs * frequency / 1000);
            }
            return AudioClip.Create(url, samples, channels, frequency, stream);
        }

        // RIFF/WAVE: the "fmt " chunk gives channels, rate and bytes per sample frame; the "data" chunk's size the frames.
        private static bool ReadWavHeader(byte[] data, out int channels, out int frequency, out int samples)
        {
            channels = frequency = samples = 0;
            if (data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
            {
                return false;
            }
            int blockAlign = 0;
            for (int i = 12; i + 8 <= data.Length; )
            {
                string id = Encoding.ASCII.GetString(data, i, 4);
                int size = BitConverter.ToInt32(data, i + 4);
                if (id == "fmt " && i + 22 <= data.Length)
                {
                    channels = BitConverter.ToInt16(data, i + 10);
                    frequency = BitConverter.ToInt32(data, i + 12);
                    blockAlign = BitConverter.ToInt16(data, i + 20);
                }
                else if (id == "data" && blockAlign > 0)
                {
                    samples = size / blockAlign;
                    return channels > 0 && frequency > 0;
                }
                if (size < 0) break;
                i += 8 + size + (size & 1);
            }
            return false;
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
                        if (!resp.IsSuccessStatusCode)
                        {
                            error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        }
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
            catch (Exception e)
            {
                // A failed read ends with no bytes.
                error = e.Message;
            }
            _bDone = true;
        }
    }
}
