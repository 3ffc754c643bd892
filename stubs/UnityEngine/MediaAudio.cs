// Stand-in for Unity's audio types: AudioClip, AudioSource, AudioType (the engine is not rebuilt; no sound is made).
using System;

namespace UnityEngine
{
    public enum AudioType
    {
        MPEG = 13,
        OGGVORBIS = 14
    }

    // Holds sample data in memory; length is samples / frequency.
    public sealed class AudioClip : Object
    {
        private float[] _Data;

        /// <summary>
        /// The duration (ms) of media the stand-ins can't measure (videos, compressed audio): the environment variable
        /// ZENDEBEX_VIDEO_DURATION_MS, 60 s by default.
        /// </summary>
        public static int MediaDurationMs
        {
            get
            {
                int durationMs;
                string setting = Environment.GetEnvironmentVariable("ZENDEBEX_VIDEO_DURATION_MS");
                return int.TryParse(setting, out durationMs) && durationMs > 0 ? durationMs : 60000;
            }
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("Invalid AudioClip parameters");
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }

        // offsetSamples counts sample frames; data holds interleaved channels. Writes wrap around, as in Unity.
        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || samples == 0) return false;
            if (_Data == null) _Data = new float[(long)samples * channels];
            long start = (long)offsetSamples * channels;
            for (int i = 0; i < data.Length; i++) _Data[(start + i) % _Data.Length] = data[i];
            return true;
        }
    }

    // Keeps a play flag and a play position; the position follows Time.unscaledTime while playing.
    public class AudioSource : Behaviour
    {
        private bool _bPlaying;
        private float _StartPosition;
        private float _StartClock;
        private float _StoppedPosition;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        private float ClipLength { get { return clip == null ? 0f : clip.length; } }

        public bool isPlaying
        {
            get
            {
                if (_bPlaying && !loop && _StartPosition + Time.unscaledTime - _StartClock >= ClipLength)
                {
                    _bPlaying = false;
                    _StoppedPosition = 0f;
                }
                return _bPlaying;
            }
        }

        public float time
        {
            get
            {
                if (!isPlaying) return _StoppedPosition;
                float len = ClipLength;
                return len > 0f ? (_StartPosition + Time.unscaledTime - _StartClock) % len : 0f;
            }
            set
            {
                _StoppedPosition = Math.Max(0f, value);
                _StartPosition = _StoppedPosition;
                _StartClock = Time.unscaledTime;
            }
        }

        // Starts from the set or paused position; restarts from 0 when already playing.
        public void Play()
        {
            if (clip == null) return;
            _StartPosition = isPlaying ? 0f : _StoppedPosition;
            _StartClock = Time.unscaledTime;
            _bPlaying = true;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            _StoppedPosition = time;
            _bPlaying = false;
        }

        public void Stop()
        {
            _bPlaying = false;
            _StoppedPosition = 0f;
        }
    }
}
