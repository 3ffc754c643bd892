using VeerYeast;

/// <summary>
/// Navigates next and previous content by asking the native platform SDK for serialized items.
/// Video, Image and Experience use the online queue, while LocalVideo and LocalImage use the local
/// queue. The Get methods turn the returned string into a ContentInfo. The PlayNext and PlayPrev
/// methods play that item through PlayerManager and then report the move back to the host. Every
/// choice depends on PlayerManager's current entity type when the call is made.
/// </summary>
public class PlayerListManager : MonoSingleton<PlayerListManager>
{
    #region Ctor

    public PlayerListManager()
    {

    }
    #endregion

    #region MonoSingleton Interface

    public void Init()
    {
    }
    #endregion


    #region Method Public

    /// <summary>
    /// A non-empty string from the SDK means an item exists. Any other type, such as
    /// LocalVideoScreenshot or Unknow, reports false.
    /// </summary>
    public bool HasNextContent()
    {
        EEntityType type = Singleton<PlayerManager>.Instance.CurrentContentEntityType;
        switch (type)
        {
            case EEntityType.Video:
            case EEntityType.Image:
            case EEntityType.Experience:
                {
                    // Checks only that the native string is present; it is not deserialized here,
                    // so it may still fail to parse later.
                    return !string.IsNullOrEmpty(App.PlatformServiceSDK.NativeGetNextContent());
                }
        }
        if (type == EEntityType.LocalVideo
            || type == EEntityType.LocalImage)
        {
            return !string.IsNullOrEmpty(App.PlatformServiceSDK.NativeGetNextLocalContent());
        }
        return false;
    }

    /// <summary>
    /// Mirrors HasNextContent, but queries the previous-item calls on the same two queues.
    /// </summary>
    public bool HasPrevContent()
    {
        EEntityType type = Singleton<PlayerManager>.Instance.CurrentContentEntityType;
        switch (type)
        {
            case EEntityType.Video:
            case EEntityType.Image:
            case EEntityType.Experience:
                {
                    return !string.IsNullOrEmpty(App.PlatformServiceSDK.NativeGetPrevContent());
                }
        }
        if (type == EEntityType.LocalVideo
            || type == EEntityType.LocalImage)
        {
            return !string.IsNullOrEmpty(App.PlatformServiceSDK.NativeGetPrevLocalContent());
        }
        return false;
    }

    /// <summary>
    /// Returns null when the queue is empty and also when the SDK call or deserialization throws;
    /// exceptions are logged, not rethrown.
    /// </summary>
    public ContentInfo GetNextLocalContent()
    {
        try
        {
            string contentString = App.PlatformServiceSDK.NativeGetNextLocalContent();
            if (string.IsNullOrEmpty(contentString))
            {
                return null;
            }

            return ContentUtils.ContentDeserialize(contentString);
        }
        catch (System.Exception e)
        {
            // Message and stack trace are logged as two separate entries.
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return null;
        }
    }

    /// <summary>
    /// Same contract as GetNextLocalContent, but for the previous local item.
    /// </summary>
    public ContentInfo GetPrevLocalContent()
    {
        try
        {
            string contentString = App.PlatformServiceSDK.NativeGetPrevLocalContent();
            if (string.IsNullOrEmpty(contentString))
            {
                return null;
            }

            return ContentUtils.ContentDeserialize(contentString);
        }
        catch (System.Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return null;
        }
    }

    /// <summary>
    /// Online-queue counterpart. Callers cannot tell an empty queue from a failure, because both
    /// give null.
    /// </summary>
    public ContentInfo GetNextContent()
    {
        try
        {
            string contentString = App.PlatformServiceSDK.NativeGetNextContent();
            if (string.IsNullOrEmpty(contentString))
            {
                return null;
            }

            return ContentUtils.ContentDeserialize(contentString);
        }
        catch (System.Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return null;
        }
    }

    /// <summary>
    /// Same null-on-empty-or-error rule as the other three getters.
    /// </summary>
    public ContentInfo GetPrevContent()
    {
        try
        {
            string contentString = App.PlatformServiceSDK.NativeGetPrevContent();
            if (string.IsNullOrEmpty(contentString))
            {
                return null;
            }

            return ContentUtils.ContentDeserialize(contentString);
        }
        catch (System.Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return null;
        }
    }

    /// <summary>
    /// Moves through the local queue for LocalVideo and LocalImage, else through the online queue.
    /// The host is notified after playback starts, and only when there is a next item.
    /// </summary>
    public void PlayNextContent(bool manually = false)
    {
        // Evaluated before playback changes the current type, so the queue chosen matches the item
        // being left.
        bool bLocal = IsLocalContent();
        ContentInfo nextContent = bLocal ? GetNextLocalContent() : GetNextContent();
        if (nextContent != null)
        {
            // Playback starts before the host is told, so the host hears about a move only once
            // PlayContent has been called.
            PlayerManager.Instance.PlayContent(nextContent);
            if (bLocal)
            {
                App.PlatformServiceSDK.NativeOnPlayLocalNext();
            }
            else
            {
                // Only the online notification carries the manual flag; local moves report without
                // it.
                App.PlatformServiceSDK.NativeOnPlayNext(manually);
            }
        }
    }

    /// <summary>
    /// Same flow as PlayNextContent, in the other direction; nothing happens when there is no
    /// previous item.
    /// </summary>
    public void PlayPrevContent(bool manually = false)
    {
        bool bLocal = IsLocalContent();
        ContentInfo prevContent = bLocal ? GetPrevLocalContent() : GetPrevContent();
        if (prevContent != null)
        {
            PlayerManager.Instance.PlayContent(prevContent);
            if (bLocal)
            {
                App.PlatformServiceSDK.NativeOnPlayLocalPrev();
            }
            else
            {
                App.PlatformServiceSDK.NativeOnPlayPrev(manually);
            }
        }
    }

    private bool IsLocalContent()
    {
        EEntityType type = Singleton<PlayerManager>.Instance.CurrentContentEntityType;
        // Only these two types count as local, so LocalVideoScreenshot and LocalImageOrientation
        // fall through to the online queue.
        return type == EEntityType.LocalVideo || type == EEntityType.LocalImage;
    }
    #endregion
}
