/// <summary>
/// Maps an entity type to the PlayerManager controller that plays it. The screenshot and
/// orientation variants share the local video and local image controllers. Unknow and any unlisted
/// type get null.
/// </summary>
public static class PlayerControllerUtils
{
    #region Method Public

    public static PlayerControllerBase GetPlayerControllerBySourceType(EEntityType type)
    {
        switch (type)
        {
            case EEntityType.Unknow:
                // Callers must handle null here and from the fallback return below.
                return null;

            case EEntityType.Video:
                return PlayerManager.Instance.VideoCtrl;

            case EEntityType.LocalVideo:
                return PlayerManager.Instance.LocalVideoCtrl;

            case EEntityType.LocalVideoScreenshot:
                return PlayerManager.Instance.LocalVideoCtrl;

            case EEntityType.Image:
                return PlayerManager.Instance.ImageCtrl;

            case EEntityType.LocalImage:
                return PlayerManager.Instance.LocalImageCtrl;

            case EEntityType.LocalImageOrientation:
                return PlayerManager.Instance.LocalImageCtrl;

            case EEntityType.Experience:
                return PlayerManager.Instance.ExperienceCtrl;
        }

        return null;
    }
    #endregion
}
