// Stand-in for FFmpeg.AutoGen's structs and enums that the first commit's FFmpegStructs.cs lacks: only the fields the scripts read (not the native layout; nothing is decoded).
using System;

namespace FFmpeg.AutoGen
{
    public enum AVMediaType
    {
        AVMEDIA_TYPE_VIDEO = 0,
        AVMEDIA_TYPE_AUDIO = 1
    }

    /// <summary>Only NONE and YUV420P carry FFmpeg's numbers; the other values are the stand-in's own.</summary>
    public enum AVPixelFormat
    {
        AV_PIX_FMT_NONE = -1,
        AV_PIX_FMT_YUV420P = 0,
        AV_PIX_FMT_RGBA,
        AV_PIX_FMT_BGRA
    }

    public enum AVCodecID
    {
    }

    public enum AVClassCategory
    {
    }

    public struct AVRational
    {
        public int num;
        public int den;
    }

    public unsafe struct AVIOInterruptCB
    {
        public IntPtr callback;
        public void* opaque;
    }

    public unsafe struct AVFormatContext
    {
        public AVIOInterruptCB interrupt_callback;
        public uint nb_streams;
        public AVStream** streams;
        /// <summary>Duration in microseconds.</summary>
        public long duration;
    }

    public unsafe struct AVStream
    {
        public AVCodecContext* codec;
    }

    public struct AVCodecContext
    {
        public AVMediaType codec_type;
        public AVCodecID codec_id;
        public int sample_rate;
        public int channels;
        public int width;
        public int height;
    }

    // Handled only through pointers; no field is read.
    public struct AVCodec { }
    public struct AVCodecParameters { }
    public struct AVDictionary { }
    public struct AVFrame { }
    public struct AVPacket { }
    public struct AVInputFormat { }
    public struct AVOption { }
    public struct AVBuffer { }
    public struct AVBSFInternal { }
    public struct SwsContext { }
}
