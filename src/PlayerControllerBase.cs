/// <summary>
/// Base for the per-type player controllers. PlaySource is the shared entry point: it checks a
/// static gate, asks the playlist manager to update for online videos and images, and then hands
/// the content to the subclass through PlaySourceInternal. The current content is read from
/// PlayerManager, not stored per controller.
/// </summary>
public abstract class PlayerControllerBase
{
    #region Property

    public ContentInfo CurrentContentInfo
    {
        get
        {
            return PlayerManager.Instance.CurrentContentInfo;
        }
    }
    #endregion

    #region Method Public

    public void PlaySource(ContentInfo contentInfo)
    {
        // When the static gate is off, the call does nothing at all: no playlist update and no
        // playback.
        if (bStaticAllowPlaySource == false)
        {
            return;
        }

bool bNeedRequestUpdateManagerPlaylist = false;
// int.MinValue marks "no id". Only Video and Image set a real uid, so every other type skips the
// playlist request.
int currentId = int.MinValue;
        switch (ContentUtils.GetEntityType(contentInfo))
        {
            case EEntityType.Video:
                currentId = ContentUtils.EntityAsVideoInfo(contentInfo).uid;
                break;

            case EEntityType.Image:
                currentId = ContentUtils.EntityAsImageInfo(contentInfo).uid;
                break;
        }
        if (currentId != int.MinValue)
        {
            bNeedRequestUpdateManagerPlaylist = true;
        }
if (bNeedRequestUpdateManagerPlaylist)
{
    // The callback ignores the result, so playback below goes ahead whether or not the update
    // succeeds.
    PlaylistManager.Instance.UpdatePlaylistManager(ContentUtils.GetEntityType(contentInfo), currentId, (bool success) => { });
}

        PlaySourceInternal(contentInfo);
    }

    public abstract void Init();
    public abstract void Play();
    public abstract void Pause();
    public abstract void Replay();
    public abstract void Stop();
    public abstract void OnBeforeBackToNative(bool external);
    #endregion

    #region Method Abstract Protected

    protected abstract void PlaySourceInternal(ContentInfo contentInfo);
    #endregion

    #region Definition

    /// <summary>
    /// Static, so one switch enables or blocks PlaySource on every controller at once.
    /// </summary>
    public static bool bStaticAllowPlaySource = true;
    #endregion
}
