/// <summary>
/// Error codes the video backend reports through MediaPlayerCtrlBase.GetError and OnVideoError.
/// The numbers are the ones the player UIs test for: 10000 playback, 10001 load, 10099 decoder
/// initialisation.
/// </summary>
public enum E_MEDIAPLAYER_ERROR_CODE
{
    ERROR_EXOPLAYER_UNKNOWN = 10000,
    ERROR_EXOPLAYER_LOADERROR = 10001,
    ERROR_EXOPLAYER_DECODERERROR = 10099,
}
