/*
 * Unsafe structs that lay out native FFmpeg records for bitstream filters, buffer references, CPB
 * properties and classes, read and written through pointers.
 */
using System;

namespace FFmpeg.AutoGen
{
    /// <summary>
    /// Field order and types set each offset, because C# structs default to sequential layout;
    /// reordering or retyping a field shifts every later offset read through a pointer.
    /// </summary>
    public unsafe struct AVBSFContext
    {
        public AVClass* av_class;
        public AVBitStreamFilter* filter;
        /// <summary>
        /// The @ escapes the C# keyword internal so it can be used as a field name.
        /// </summary>
        public AVBSFInternal* @internal;
        public void* priv_data;
        public AVCodecParameters* par_in;
        public AVCodecParameters* par_out;
        public AVRational time_base_in;
        public AVRational time_base_out;
    }

    public unsafe struct AVBitStreamFilter
    {
        public sbyte* name;
        public AVCodecID* codec_ids;
        public AVClass* priv_class;
        public int priv_data_size;
        /// <summary>
        /// init, filter and close are held as raw IntPtr addresses rather than delegates, so code
        /// must marshal them before calling them.
        /// </summary>
        public IntPtr init;
        public IntPtr filter;
        public IntPtr close;
    }

    public unsafe struct AVBitStreamFilterContext
    {
        public void* priv_data;
        public IntPtr filter;
        public IntPtr parser;
        public IntPtr next;
        public sbyte* args;
    }

    public unsafe struct AVBufferRef
    {
        public AVBuffer* buffer;
        public sbyte* data;
        public int size;
    }

    public struct AVCPBProperties
    {
        public int max_bitrate;
        public int min_bitrate;
        public int avg_bitrate;
        public int buffer_size;
        public ulong vbv_delay;
    }

    public unsafe struct AVClass
    {
        public sbyte* class_name;
        public IntPtr item_name;
        public AVOption* option;
        public int version;
        public int log_level_offset_offset;
        public int parent_log_context_offset;
        public IntPtr child_next;
        public IntPtr child_class_next;
        public AVClassCategory category;
        public IntPtr get_category;
        public IntPtr query_ranges;
    }
}
