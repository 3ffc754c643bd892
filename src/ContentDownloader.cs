/*
 * Downloads one piece of content into a folder keyed by its SafeId. StartDownload fetches the
 * content info over HTTP, then either wipes the folder and starts again or lets the subclass
 * decide whether to resume. It then saves the content thumbnail and the user avatar before handing
 * off to the subclass's entity download through StartDownloadInternal. CheckStatus is where every
 * async step converges: it starts the entity download once both basic files are saved, and it
 * finishes once _bEntitySaved is true. The external classes flatten a downloader's state to JSON
 * by EntityType and rebuild it, and ContentDownloaderItemInfo gives a live read-only view for
 * progress display.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;

/// <summary>
/// The base class runs the shared prepare phase. Subclasses supply the sizes, the redownload check,
/// the start and pause hooks, and the entity-specific part of the persisted state.
/// </summary>
public abstract class ContentDownloader
{
    public delegate void OnDownloadingContentFinished(ContentDownloader downloader);

    #region ProtectedVars
    /// <summary>
    /// Set when the thumbnail file is already on disk, or when the thumbnail fetch completes even
    /// if that fetch failed. StartDownload resets it.
    /// </summary>
    protected bool _bContentThumbnailSaved;
    protected bool _bUserAvatarSaved;
    /// <summary>
    /// The base class only resets this to false. CheckStatus treats true as meaning the entity
    /// payload is complete.
    /// </summary>
    protected bool _bEntitySaved;
    #endregion

    #region PrivateVars
    /// <summary>
    /// The request currently in flight. The response callback compares its ReqId so that a reply to
    /// an aborted or superseded request is ignored, and Pause and PauseAndWait abort it and clear
    /// it.
    /// </summary>
    private SimpleHttpReq _ContentInfoReq;
    #endregion

    #region Properties
    /// <summary>
    /// May be null. It is invoked from CheckStatus with this downloader once the content info has
    /// been written and Status is Finished.
    /// </summary>
    public OnDownloadingContentFinished FinishedCallback;

    public abstract long TotalSize { get; protected set; }
    public abstract long DownloadedSize { get; protected set; }
    #endregion

    #region ProtectedFuncs
    protected abstract void CheckIfNeedRedownload(Action<bool, string> callback);
    protected abstract void StartDownloadInternal();
    protected abstract void PauseDownloadInternal();
    protected abstract void PauseAndWaitDownloadInternal();
    public abstract void ToExternalInternal(ContentDownloaderExternal external);
    #endregion

    #region Constructor
    protected ContentDownloader() { }

    /// <summary>
    /// Takes identity from the given content info. DownloadingContent is replaced by a freshly
    /// fetched clone when StartDownload runs.
    /// </summary>
    protected ContentDownloader(ContentInfo contentInfo)
    {
        DownloadingContent = contentInfo;
        SafeId = contentInfo.SafeId;
        EntityType = contentInfo.EntityType;
        Title = contentInfo.Name;

        DownloaderItemInfo = new ContentDownloaderItemInfo(this);
    }

    /// <summary>
    /// Rebuilds a downloader from persisted state. DownloadingContent stays null until
    /// StartDownload fetches it, so until then GetDownloadingContentThumbnail falls back to the
    /// local file or ContentThumbnailUrl.
    /// </summary>
    protected ContentDownloader(ContentDownloaderExternal external)
    {
        SafeId = external.SafeId;
        EntityType = external.EntityType;
        Title = external.Title;

        DownloaderItemInfo = new ContentDownloaderItemInfo(this);
    }
    #endregion

    #region Public Prop
    public string SafeId { get; protected set; }
    public string EntityType { get; protected set; }
    public string Title { get; protected set; }
    public ContentDownloaderItemInfo DownloaderItemInfo { get; protected set; }

    /// <summary>
    /// The file-name constants in the paths below are appended directly to this root path, with no
    /// separator added.
    /// </summary>
    public string DownloadFolderRootPath { get { return ContentDownloadUtilities.GetContentDownloadRootPath(SafeId); } }
    public string ContentInfoSavePath { get { return DownloadFolderRootPath + ContentDownloadConst.CONTENT_INFO_FILE_NAME; } }
    /// <summary>
    /// Set only when the thumbnail has to be fetched remotely. ToExternal persists this value as
    /// ThumbnailUrl.
    /// </summary>
    public string ContentThumbnailUrl { get; private set; }
    public string ContentThumbnailSavePath { get { return DownloadFolderRootPath + ContentDownloadConst.CONTENT_THUMBNAIL_FILE_NAME; } }
    public string UserAvatarSavePath { get { return DownloadFolderRootPath + ContentDownloadConst.USER_AVATAR_FILE_NAME; } }
    public ContentInfo DownloadingContent { get; protected set; }
    #endregion

    /// <summary>
    /// Anyone can write this status. The async callbacks re-check it, so a pause during preparation
    /// stops the chain of steps.
    /// </summary>
    public ContentDownloaderStatus Status { get; set; }

    #region PublicFuncs
    /// <summary>
    /// Ignored when SafeId is empty or while the download is already Preparing or Downloading, so a
    /// second call cannot run a parallel preparation. Any other status restarts from the
    /// content-info fetch.
    /// </summary>
    public virtual void StartDownload()
    {
        if(string.IsNullOrEmpty(SafeId))
        {
            BelnoRex.LogWarning("download", " try to StartDownload but safe id is not or empty ...");
            return;
        }

        if(Status == ContentDownloaderStatus.Downloading || Status == ContentDownloaderStatus.Preparing )
        {
            BelnoRex.LogWarning("download", " try to StartDownload when status : " + Status);
            return;
        }

        // Resetting the flags makes every start re-check the files on disk rather than trust the
        // flags left by an earlier run.
        _bContentThumbnailSaved = false;
        _bUserAvatarSaved = false;
        _bEntitySaved = false;

        Status = ContentDownloaderStatus.Preparing;
        CheckGetContentInfo();
    }

    private void CheckGetContentInfo()
    {
        // Cleared first so that a failed or aborted fetch leaves no stale content behind.
        // CheckDownloadContentBasic turns a null value here into Error.
        DownloadingContent = null;
        ObjectApiInstance apiInstance = new ObjectApiInstance();
        apiInstance.ApiId = HttpApiConst.GET_CONTENT_INFO.ApiId;
        apiInstance.ApiFormatList = new List<string>();
        apiInstance.ApiFormatList.Add(SafeId);
        _ContentInfoReq = HttpApiUtils.SendObjectApiRequestSyncParse(apiInstance, (result, processedContentInfo, reqId) =>
        {
            // A reply is dropped if Pause has cleared the request, or if a newer StartDownload
            // call has replaced it with a different ReqId.
            if (_ContentInfoReq == null || _ContentInfoReq.ReqId != reqId)
            {
                BelnoRex.LogWarning("download", " req id is not equal ...");
                return;
            }
            // Only a network failure sets Error. An Abort returns silently and leaves whatever
            // status Pause or PauseAndWait set.
            if (result == SimpleHttpResult.FailedForNetwork)
            {
                Status = ContentDownloaderStatus.Error;
                BelnoRex.LogWarning("download", " download error : get content API failed ...");
                return;
            }
            if (result == SimpleHttpResult.Abort)
                return;

            // Later steps rewrite the thumbnail and avatar URLs on this object to local file URLs.
            // SaveContentInfo writes this object out.
            DownloadingContent = ContentUtils.Clone((processedContentInfo as ProcessedContentInfo).Content);
            // With no folder there is nothing to resume. Otherwise the subclass decides whether
            // the existing files can be reused.
            if (!Directory.Exists(DownloadFolderRootPath))
            {
                StartDownloadFromZero();
            }
            else
            {
                CheckIfNeedRedownload(CheckIfNeedRedownloadCallback);
            }
        });
    }

    /// <summary>
    /// If a Pause or PauseAndWait happens while the subclass check is running, Status is no longer
    /// Preparing and the result is discarded.
    /// </summary>
    private void CheckIfNeedRedownloadCallback(bool bNeedRedownload, string reason)
    {
        if (Status != ContentDownloaderStatus.Preparing)
            return;

        if(bNeedRedownload)
        {
            BelnoRex.Log("download", " need redownload for reason : " + reason);
            StartDownloadFromZero();
        }
        else
        {
            BelnoRex.Log("download", " start download continue ...");
            StartDownloadContinue();
        }
    }

    /// <summary>
    /// Deletes the folder recursively, including any saved thumbnail and avatar.
    /// CheckDownloadContentBasic therefore fetches both again.
    /// </summary>
    private void StartDownloadFromZero()
    {
        if (Directory.Exists(DownloadFolderRootPath))
        {
            Directory.Delete(DownloadFolderRootPath, true);
        }

        Directory.CreateDirectory(DownloadFolderRootPath);

        CheckDownloadContentBasic();
    }

    private void StartDownloadContinue()
    {
        CheckDownloadContentBasic();
    }

    /// <summary>
    /// Each basic file is either taken from disk at once or fetched asynchronously. Every async
    /// completion and the final line call CheckStatus, so the step that finishes last starts the
    /// entity download. For example, if the thumbnail is on disk and the avatar is being fetched,
    /// the final CheckStatus sees the avatar flag still false and does nothing. The avatar callback
    /// later sees both flags true and starts the entity download.
    /// </summary>
    private void CheckDownloadContentBasic()
    {
        if (DownloadingContent == null)
        {
            Status = ContentDownloaderStatus.Error;
            BelnoRex.LogWarning("download", " DownloadingContent is null when CheckDownloadContentBasic ...");
            return;
        }
        //thumbnail
        if (File.Exists(ContentThumbnailSavePath))
        {
            // Points the small-thumbnail entry at the local file, so the saved content info refers
            // to the downloaded copy.
            DownloadingContent.ThumbnailDic.SetAddValue("url_normal_small", ContentDownloadUtilities.FilePathToFileUrl(ContentThumbnailSavePath));
            _bContentThumbnailSaved = true;
        }
        else
        {
            ContentThumbnailUrl = ContentUtils.GetThumbnailUrl(DownloadingContent, "url_normal_small");
            ContentUtils.GetThumbnailSmallAsync(DownloadingContent, (texture) =>
            {
                // A failed fetch still marks the thumbnail as saved and points at the local path,
                // so a missing thumbnail never blocks the download.
                if(texture == null)
                {
                    BelnoRex.LogWarning("download"," download content thumbnail failed ...");
                }
                else
                {
                    ContentDownloadUtilities.SaveTextureToJPGFile(texture, ContentThumbnailSavePath);
                }

                DownloadingContent.ThumbnailDic.SetAddValue("url_normal_small", ContentDownloadUtilities.FilePathToFileUrl(ContentThumbnailSavePath));
                _bContentThumbnailSaved = true;
                CheckStatus();
            }, true);
        }

        //avatar
        if (File.Exists(UserAvatarSavePath))
        {
            DownloadingContent.User.profile.avatar_url = ContentDownloadUtilities.FilePathToFileUrl(UserAvatarSavePath);
            _bUserAvatarSaved = true;
        }
        else
        {
            // Handled the same way as the thumbnail: a null result is logged, and the avatar still
            // counts as saved.
            UserInfoUtils.GetUserAvatarAsync(DownloadingContent.User, (s) =>
            {
                if(s == null)
                {
                    BelnoRex.LogWarning("download", " download content thumbnail failed ...");
                }
                else
                {
                    ContentDownloadUtilities.SaveTextureToPNGFile(s.texture, UserAvatarSavePath);
                }
                DownloadingContent.User.profile.avatar_url = ContentDownloadUtilities.FilePathToFileUrl(UserAvatarSavePath);
                _bUserAvatarSaved = true;
                CheckStatus();
            },true);
        }

        // Covers the case where both files were already on disk and no callback will call
        // CheckStatus.
        CheckStatus();
    }

    /// <summary>
    /// Does not include the entity flag. CheckStatus combines it separately.
    /// </summary>
    private bool IsAllContentBasicSaved()
    {
        return _bContentThumbnailSaved && _bUserAvatarSaved;
    }

    /// <summary>
    /// Status is set before the request is aborted, so any late callback that checks Status sees
    /// Paused. The subclass then stops its own transfer.
    /// </summary>
    public virtual void Pause()
    {
        Status = ContentDownloaderStatus.Paused;
        if (_ContentInfoReq != null)
        {
            _ContentInfoReq.Abort();
            _ContentInfoReq = null;
        }
        PauseDownloadInternal();
    }

    /// <summary>
    /// Same steps as Pause. The only difference is that Status ends as Waiting instead of Paused.
    /// </summary>
    public virtual void PauseAndWait()
    {
        Status = ContentDownloaderStatus.Waiting;
        if (_ContentInfoReq != null)
        {
            _ContentInfoReq.Abort();
            _ContentInfoReq = null;
        }
        PauseAndWaitDownloadInternal();
    }

    /// <summary>
    /// Overwrites any existing file with the content as modified by the local thumbnail and avatar
    /// URLs.
    /// </summary>
    private void SaveContentInfo()
    {
        File.WriteAllText(ContentInfoSavePath, ContentUtils.ContentSerialize(DownloadingContent));
    }

    /// <summary>
    /// There are two outcomes. If the basic files are saved, the entity is not yet saved and the
    /// status is Preparing, the entity download is handed off. If everything is saved, the download
    /// finishes. Any other combination does nothing, for example a late callback after Pause.
    /// </summary>
    protected virtual void CheckStatus()
    {
        // The Preparing requirement stops a thumbnail or avatar callback that arrives after a
        // pause from restarting the entity download.
        if(IsAllContentBasicSaved() && !_bEntitySaved && Status == ContentDownloaderStatus.Preparing )
        {
            StartDownloadInternal();
            return;
        }
        else if (IsAllContentBasicSaved() && _bEntitySaved)
        {
            // whole content has been downloaded
            SaveContentInfo();
            Status = ContentDownloaderStatus.Finished;

            // notify manager
            if(FinishedCallback != null)
            {
                FinishedCallback(this);
            }
        }
    }

    /// <summary>
    /// Matches EntityType exactly and case-sensitively against three names. Any other value,
    /// including null, returns null.
    /// </summary>
    public static ContentDownloader CreateContentDownloaderByExternal(ContentDownloaderExternal external)
    {
        if (external.EntityType == "Video")
        {
            return VideoDownloader.CreateByExternal(external);
        }
        if (external.EntityType == "Photo")
        {
            return PhotoDownloader.CreateByExternal(external);
        }
        if (external.EntityType == "Experience")
        {
            return ExperienceDownloader.CreateByExternal(external);
        }

        return null;
    }

    /// <summary>
    /// The shared fields are filled first, then the subclass adds its part.
    /// ContentDownloaderExternal.ToJson dereferences EntityExternal, so that must be set before
    /// serialising.
    /// </summary>
    public ContentDownloaderExternal ToExternal()
    {
        ContentDownloaderExternal external = new ContentDownloaderExternal();

        external.SafeId = SafeId;
        external.Title = Title;
        external.ThumbnailUrl = ContentThumbnailUrl;
        external.EntityType = EntityType;

        ToExternalInternal(external);

        return external;
    }

    /// <summary>
    /// Uses ContentUtils when the content info is loaded. Otherwise it prefers the saved local
    /// thumbnail, then the remote URL, and calls back with null when neither is available.
    /// </summary>
    public void GetDownloadingContentThumbnail(Action<Texture2D> callback)
    {
        if(DownloadingContent != null)
        {
            ContentUtils.GetThumbnailSmallAsync(DownloadingContent, (texture) =>
            {
                callback(texture);

            }, true);
        }
        else
        {
            string loadUrl = string.Empty;
            if (File.Exists(ContentThumbnailSavePath))
            {
                loadUrl = ContentDownloadUtilities.FilePathToFileUrl(ContentThumbnailSavePath);
            }
            else
            {
                loadUrl = ContentThumbnailUrl;
            }

            if(!string.IsNullOrEmpty(loadUrl))
            {
                DynamicResourceModule.LoadUrlResourceAsync<Texture2D>(loadUrl, (texture) =>
                {
                    callback(texture);
                });
            }
            else
            {
                callback(null);
            }
        }
    }

    #endregion


}

/// <summary>
/// Persisted snapshot of a downloader. Each key constant is used both by the JsonTarget attribute
/// and by ToJson, so reading and writing use the same field names.
/// </summary>
[JsonTarget]
public class ContentDownloaderExternal
{
    public const string SafeIdKey = "safe_id";
    [JsonTarget(SafeIdKey)]
    public string SafeId;

    public const string TitleKey = "title";
    [JsonTarget(TitleKey)]
    public string Title;

    public const string ThumbnailUrlKey = "thumbnail_url";
    [JsonTarget(ThumbnailUrlKey)]
    public string ThumbnailUrl;

    public const string EntityTypeKey = "entity_type";
    [JsonTarget(EntityTypeKey)]
    public string EntityType;

    public const string EntityExternalJsonKey = "entity_external";
    [JsonTarget(EntityExternalJsonKey)]
    public JSONObject EntityExternalJson;

    /// <summary>
    /// Carries no JsonTarget attribute. DeserializeEntityExternal fills it from EntityExternalJson
    /// according to EntityType, and ToJson serialises it back into EntityExternalJson.
    /// </summary>
    public EntityDownloaderExternal EntityExternal;

    #region Converts

    /// <summary>
    /// The as cast yields null when the entity state belongs to another type.
    /// </summary>
    public VideoDownloaderExternal EntityExternalAsVideo()
    {
        return EntityExternal as VideoDownloaderExternal;
    }


    public PhotoDownloaderExternal EntityExternalAsPhoto()
    {
        return EntityExternal as PhotoDownloaderExternal;
    }


    public ExperienceDownloaderExternal EntityExternalAsExperience()
    {
        return EntityExternal as ExperienceDownloaderExternal;
    }

    #endregion

    #region seri and deseri
    /// <summary>
    /// Null entries are skipped. The result is always a JSON array, which is empty for an empty
    /// list.
    /// </summary>
    public static JSONObject SerializeList(List<ContentDownloaderExternal> contentDownloaderExternalList)
    {
        JSONObject externalListJson = JSONObject.Create("[]");
        foreach(ContentDownloaderExternal external in contentDownloaderExternalList)
        {
            if(external != null)
            {
                externalListJson.Add(external.ToJson());
            }
        }

        return externalListJson;
    }

    private JSONObject ToJson()
    {
        // EntityExternalJson is refreshed from EntityExternal on every call, so the stored JSON
        // reflects the current entity state.
        EntityExternalJson = EntityExternal.ToJson();
        JSONObject externalJson = JSONObject.Create("{}");
        externalJson.AddField(SafeIdKey, SafeId);
        externalJson.AddField(TitleKey, Title);
        externalJson.AddField(ThumbnailUrlKey, ThumbnailUrl);
        externalJson.AddField(EntityTypeKey, EntityType);
        externalJson.AddField(EntityExternalJsonKey, EntityExternalJson);
        return externalJson;
    }

    /// <summary>
    /// Input that does not parse as an array gives an empty list. Entries that deserialize to null
    /// are left out.
    /// </summary>
    public static List<ContentDownloaderExternal> DeserializeList(string jsonListStr)
    {
        List<ContentDownloaderExternal> externalList = new List<ContentDownloaderExternal>();
        JSONObject jsonList = JSONObject.Create(jsonListStr);
        if(!jsonList.IsArray)
        {
            return externalList;
        }
        for(int i = 0; i < jsonList.Count; ++i)
        {
            ContentDownloaderExternal external = Deserialize(jsonList[i]);
            if(external != null)
            {
                externalList.Add(external);
            }
        }

        return externalList;
    }

    public static ContentDownloaderExternal Deserialize(string jsonStr)
    {
        ContentDownloaderExternal contentDownloaderExternal = FastJson.Deserialize<ContentDownloaderExternal>(jsonStr);
        DeserializeEntityExternal(contentDownloaderExternal);
        return contentDownloaderExternal;
    }

    public static ContentDownloaderExternal Deserialize(JSONObject json)
    {
        ContentDownloaderExternal contentDownloaderExternal = FastJson.Deserialize<ContentDownloaderExternal>(json);
        DeserializeEntityExternal(contentDownloaderExternal);
        return contentDownloaderExternal;
    }

    /// <summary>
    /// For an unknown or empty EntityType this only logs a warning and leaves EntityExternal unset.
    /// </summary>
    private static void DeserializeEntityExternal(ContentDownloaderExternal contentDownloaderExternal)
    {
        if(contentDownloaderExternal == null)
        {
            BelnoRex.LogWarning(" DeserializeEntityExternal input is null ...");
            return;
        }

        if (string.IsNullOrEmpty(contentDownloaderExternal.EntityType))
        {
            BelnoRex.LogWarning(" DeserializeEntityExternal entity type is null or empty ...");
            return;
        }

        if(contentDownloaderExternal.EntityType == "Video")
        {
            contentDownloaderExternal.EntityExternal = FastJson.Deserialize<VideoDownloaderExternal>(contentDownloaderExternal.EntityExternalJson);
        }
        else if (contentDownloaderExternal.EntityType == "Photo")
        {
            contentDownloaderExternal.EntityExternal = FastJson.Deserialize<PhotoDownloaderExternal>(contentDownloaderExternal.EntityExternalJson);
        }
        else if (contentDownloaderExternal.EntityType == "Experience")
        {
            contentDownloaderExternal.EntityExternal = FastJson.Deserialize<ExperienceDownloaderExternal>(contentDownloaderExternal.EntityExternalJson);
        }
        else
        {
            BelnoRex.LogWarning(" DeserializeEntityExternal entity type is not support ...");
        }
    }
    #endregion
}

/// <summary>
/// Entity-specific downloader state. Each subclass writes its own keys.
/// </summary>
public abstract class EntityDownloaderExternal
{
    public abstract JSONObject ToJson();
}

/// <summary>
/// Video state: the target resolution plus byte counts, stored under the size and downloaded keys.
/// </summary>
[JsonTarget]
public class VideoDownloaderExternal : EntityDownloaderExternal
{
    public const string ResolutionKey = "resolution";
    [JsonTarget(ResolutionKey)]
    public int Resolution;

    public const string TotalSizeKey = "size";
    [JsonTarget(TotalSizeKey)]
    public long TotalSize;

    public const string DownloadedSizeKey = "downloaded";
    [JsonTarget(DownloadedSizeKey)]
    public long DownloadedSize;

    #region seri and deseri
    public override JSONObject ToJson()
    {
        JSONObject externalJson = JSONObject.Create("{}");
        externalJson.AddField(ResolutionKey, Resolution);
        externalJson.AddField(TotalSizeKey, TotalSize);
        externalJson.AddField(DownloadedSizeKey, DownloadedSize);
        return externalJson;
    }

    #endregion
}

/// <summary>
/// Photo state, with the same keys and fields as the video state.
/// </summary>
[JsonTarget]
public class PhotoDownloaderExternal : EntityDownloaderExternal
{
    public const string ResolutionKey = "resolution";
    [JsonTarget(ResolutionKey)]
    public int Resolution;

    public const string TotalSizeKey = "size";
    [JsonTarget(TotalSizeKey)]
    public long TotalSize;

    public const string DownloadedSizeKey = "downloaded";
    [JsonTarget(DownloadedSizeKey)]
    public long DownloadedSize;

    #region seri and deseri
    public override JSONObject ToJson()
    {
        JSONObject externalJson = JSONObject.Create("{}");
        externalJson.AddField(ResolutionKey, Resolution);
        externalJson.AddField(TotalSizeKey, TotalSize);
        externalJson.AddField(DownloadedSizeKey, DownloadedSize);
        return externalJson;
    }

    #endregion
}

/// <summary>
/// Experience state: the download level and a hash string in place of a resolution, plus the byte
/// counts.
/// </summary>
[JsonTarget]
public class ExperienceDownloaderExternal : EntityDownloaderExternal
{
    public const string DownloadLevelKey = "download_level";
    [JsonTarget(DownloadLevelKey)]
    public string DownloadLevel;

    public const string DownloadedHashKey = "download_hash";
    [JsonTarget(DownloadedHashKey)]
    public string DownloadedHash;

    public const string TotalSizeKey = "size";
    [JsonTarget(TotalSizeKey)]
    public long TotalSize;

    public const string DownloadedSizeKey = "downloaded";
    [JsonTarget(DownloadedSizeKey)]
    public long DownloadedSize;

    #region seri and deseri
    public override JSONObject ToJson()
    {
        JSONObject externalJson = JSONObject.Create("{}");
        externalJson.AddField(DownloadLevelKey, DownloadLevel);
        externalJson.AddField(DownloadedHashKey, DownloadedHash);
        externalJson.AddField(TotalSizeKey, TotalSize);
        externalJson.AddField(DownloadedSizeKey, DownloadedSize);
        return externalJson;
    }

    #endregion
}

/// <summary>
/// Every property reads live from the downloader, so values change as the download proceeds without
/// this object being refreshed.
/// </summary>
public class ContentDownloaderItemInfo
{
    public ContentDownloader Downloader { get; private set; }
    public string SafeId { get { return Downloader.SafeId; } }
    public string EntityType { get { return Downloader.EntityType; } }
    public string Title { get { return Downloader.Title; } }
    public ContentDownloaderStatus Status { get { return Downloader.Status; } }

    public long TotalByte { get { return Downloader.TotalSize; } }
    public long DownloadedBytes { get { return Downloader.DownloadedSize; } }

    /// <summary>
    /// Returns 0 when the total is 0 to avoid dividing by zero. Multiplying by 1f forces float
    /// division, so 250 of 1000 bytes gives 0.25; long division would give 0.
    /// </summary>
    public float Progress
    {
        get
        {
            if (TotalByte == 0)
                return 0f;
            return 1f * DownloadedBytes / TotalByte;
        }
    }

    /// <summary>
    /// For example, a TargetResolution of 1080 gives "1080p". Experience and any unrecognised type
    /// both give "Auto".
    /// </summary>
    public string ResolutionString
    {
        get
        {
            if (EntityType == "Video")
                return (Downloader as VideoDownloader).TargetResolution + "p";
            else if (EntityType == "Photo")
                return (Downloader as PhotoDownloader).TargetResolution + "p";
            else if (EntityType == "Experience")
                return "Auto";
            else
                return "Auto";
        }
    }

    private ContentDownloaderItemInfo() { }
    public ContentDownloaderItemInfo(ContentDownloader downloader)
    {
        Downloader = downloader;
    }
}
