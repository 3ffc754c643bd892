/*
 * Enums for the zlib/deflate code: block progress states, compress or decompress mode, strategy,
 * deflate flavor, flush levels and stream format.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum BlockState
    {
        NeedMore,
        BlockDone,
        FinishStarted,
        FinishDone,
    }

    public enum CompressionMode
    {
        Compress,
        Decompress,
    }

    public enum CompressionStrategy
    {
        Default,
        Filtered,
        HuffmanOnly,
    }

    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow,
    }

    public enum FlushType
    {
        None,
        Partial,
        Sync,
        Full,
        Finish,
    }

    internal enum ZlibStreamFlavor
    {
        /// <summary>
        /// These members have explicit values, so default(ZlibStreamFlavor), which is 0, matches
        /// none of them.
        /// </summary>
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952,
    }
}
