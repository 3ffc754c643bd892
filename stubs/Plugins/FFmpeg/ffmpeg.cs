// Stand-in for FFmpeg.AutoGen's static ffmpeg functions (FFmpeg 3 API): nothing is opened or decoded; opening an input fails with AVERROR(ENOENT).
using System.Runtime.InteropServices;

namespace FFmpeg.AutoGen
{
    public static unsafe partial class ffmpeg
    {
        private const int ENOENT = 2;
        private const int ENOSYS = 38;

        /// <summary>FFERRTAG('E','O','F',' ').</summary>
        public const int AVERROR_EOF = -('E' | ('O' << 8) | ('F' << 16) | (' ' << 24));
        public const int AVSEEK_FLAG_BACKWARD = 1;

        public static int AVERROR(int e)
        {
            return -e;
        }

        // Set-up and tear-down: nothing to register or connect.
        public static void av_register_all() { }
        public static void avcodec_register_all() { }
        public static int avformat_network_init() { return 0; }
        public static int avformat_network_deinit() { return 0; }
        public static int av_jni_set_java_vm(void* vm, void* log_ctx) { return 0; }

        // Memory.
        public static void* av_malloc(ulong size)
        {
            // Memory comes back zeroed in this stub; FFmpeg's av_malloc returns uninitialised
            // memory, and only av_mallocz clears it.
            return NativeMemory.AllocZeroed((nuint)size);
        }

        public static void av_free(void* ptr)
        {
            NativeMemory.Free(ptr);
        }

        public static AVFrame* av_frame_alloc()
        {
            return (AVFrame*)NativeMemory.AllocZeroed((nuint)sizeof(AVFrame));
        }

        public static void av_frame_free(AVFrame** frame)
        {
            if (frame == null) return;
            NativeMemory.Free(*frame);
            *frame = null;
        }

        /// <summary>
        /// This stub's body is empty; FFmpeg releases the packet's buffer reference and resets its
        /// other fields to their defaults.
        /// </summary>
        public static void av_packet_unref(AVPacket* pkt) { }

        public static int av_dict_set(AVDictionary** pm, string key, string value, int flags)
        {
            // In this stub the entry and flags are ignored and *pm is left as it was; FFmpeg
            // stores the pair and allocates the dictionary when *pm is null.
            return 0;
        }

        // Demuxing: no input can be opened.
        public static AVFormatContext* avformat_alloc_context()
        {
            return (AVFormatContext*)NativeMemory.AllocZeroed((nuint)sizeof(AVFormatContext));
        }

        /// <summary>Fails for every url: frees a context the caller allocated and sets *ps to null, as FFmpeg does on failure.</summary>
        public static int avformat_open_input(AVFormatContext** ps, string url, AVInputFormat* fmt, AVDictionary** options)
        {
            if (ps != null)
            {
                NativeMemory.Free(*ps);
                *ps = null;
            }
            return AVERROR(ENOENT);
        }

        public static int avformat_find_stream_info(AVFormatContext* ic, AVDictionary** options)
        {
            return AVERROR(ENOSYS);
        }

        public static int av_read_frame(AVFormatContext* s, AVPacket* pkt)
        {
            return AVERROR_EOF;
        }

        public static int av_seek_frame(AVFormatContext* s, int stream_index, long timestamp, int flags)
        {
            return AVERROR(ENOSYS);
        }

        public static void avformat_close_input(AVFormatContext** s)
        {
            if (s == null) return;
            NativeMemory.Free(*s);
            *s = null;
        }

        // Decoding: there are no decoders.
        public static AVCodec* avcodec_find_decoder(AVCodecID id)
        {
            return null;
        }

        public static int avcodec_open2(AVCodecContext* avctx, AVCodec* codec, AVDictionary** options)
        {
            return AVERROR(ENOSYS);
        }

        public static int avcodec_send_packet(AVCodecContext* avctx, AVPacket* avpkt)
        {
            return AVERROR_EOF;
        }

        public static int avcodec_receive_frame(AVCodecContext* avctx, AVFrame* frame)
        {
            return AVERROR_EOF;
        }
    }
}
