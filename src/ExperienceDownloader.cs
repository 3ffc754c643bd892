using System.Collections.Generic;
using System.IO;
using BestHTTP;
using SimpleJSON;
using UnityEngine;
using ZendeBex;

/// <summary>
/// Downloads an interactive experience: fetches its script and asset description, stores the small
/// assets and thumbnails directly, then runs one large-file download per photo, video or audio
/// asset and rewrites the asset description so every link points at the local copy.
/// </summary>
public class ExperienceDownloader : ContentDownloader {
    public string ScriptFileSavePath {
        get { return DownloadFolderRootPath + ContentDownloadConst.SCRIPT_FILE_NAME; }
    }

    public string AssetFileSavePath {
        get { return DownloadFolderRootPath + ContentDownloadConst.ASSET_FILE_NAME; }
    }

    /// <summary>
    /// ① Download User Selection
    /// </summary>
    public string DownloadLevel { get; private set; }

    /// <summary>
    /// ② Download Hash 
    /// </summary>
    public string DownloadHash { get; private set; }

    private SimpleHttpReq _GetExperienceReq;
    private string _GetExperienceScriptString;
    private string _GetExperienceAssetsString;

    private VeerAssetParser _AssetParser;
    private List<VeerAssetBase> _NotLargeAssetList = new List<VeerAssetBase>();
    private List<VeerAssetBase> _LargeAssetList = new List<VeerAssetBase>();

    private int _LargeAssetCount;
    private int _AssetDownloaderFinishedCount;

    private List<LargeFileDownloader> _AssetDownloaderList = new List<LargeFileDownloader>();

    /// <summary>
    /// Starts at long.MaxValue so progress reads as not started until the large-file downloaders
    /// report real sizes or a saved state restores them.
    /// </summary>
    private long _TotalSize = long.MaxValue;

    public override long TotalSize {
        get { return _TotalSize; }
        protected set { _TotalSize = value; }
    }

    private long _DownloadedSize;

    public override long DownloadedSize {
        get { return _DownloadedSize; }
        protected set { _DownloadedSize = value; }
    }

    private ExperienceDownloader(ContentInfo contentInfo, string downloadLevel) : base(contentInfo) {
        DownloadLevel = downloadLevel;
    }

    /// <summary>
    /// Restores a paused download from its saved state. When the saved entity is missing, the
    /// level, hash and sizes keep their defaults.
    /// </summary>
    private ExperienceDownloader(ContentDownloaderExternal external) : base(external) {
        var entity = external.EntityExternalAsExperience();
        if (entity != null) {
            DownloadLevel = entity.DownloadLevel;
            DownloadHash = entity.DownloadedHash;
            _TotalSize = entity.TotalSize;
            _DownloadedSize = entity.DownloadedSize;
        }
    }

    /// <summary>
    /// Always reports that no redownload is needed, so a resumed experience goes straight back to
    /// StartDownloadInternal.
    /// </summary>
    protected override void CheckIfNeedRedownload(System.Action<bool, string> callback) {
        callback(false, null);
    }

    /// <summary>
    /// Runs the whole pipeline in nested callbacks: fetch, write temp files, parse, thumbnails,
    /// small assets, then large files. Each callback checks the status again because the downloader
    /// may have been paused or failed in the meantime.
    /// </summary>
    protected override void StartDownloadInternal() {
        // Placeholder hash while the fetch is in flight. It is persisted as is by
        // ToExternalInternal.
        DownloadHash = "Temp...";
        _GetExperienceReq =
            ExperienceUtils.GetExperience(
                SafeId, (reqResult, scriptString, assetString, reqId, error) => {
                    // A reply that arrives after a pause or an error is dropped, so it cannot
                    // restart work on a stopped download.
                    if (Status != ContentDownloaderStatus.Preparing) {
                        return;
                    }

                    // Only the reply to the latest request is accepted. A reply to an earlier
                    // request from a restarted download carries another reqId and is ignored.
                    if (_GetExperienceReq == null || _GetExperienceReq.ReqId != reqId) {
                        BelnoRex.LogWarning("download", " _GetExperienceReq reqId not equal ...");
                        return;
                    }

                    // An aborted request comes from a deliberate stop, so it is not treated as an
                    // error.
                    if (reqResult == SimpleHttpResult.Abort) {
                        return;
                    }

                    if (reqResult == SimpleHttpResult.FailedForNetwork) {
                        BelnoRex.LogWarning("download", " _GetExperienceReq not Success ...");
                        Status = ContentDownloaderStatus.Error;
                        return;
                    }


                    if (!string.IsNullOrEmpty(error)) {
                        BelnoRex.LogWarning("download", $"error : {error}");
                        Status = ContentDownloaderStatus.Error;
                        return;
                    }

                    _GetExperienceScriptString = scriptString;
                    _GetExperienceAssetsString = assetString;

                    // save temp file
                    File.WriteAllText(ScriptFileSavePath, _GetExperienceScriptString);
                    // The asset file is written once here in its original form and again after all
                    // large files finish, this time with local links. An interrupted download
                    // leaves the remote-link version on disk.
                    File.WriteAllText(AssetFileSavePath, _GetExperienceAssetsString);

                    _AssetParser = new VeerAssetParser();
                    // A restart clears the previous downloader list, otherwise the sizes of old
                    // downloaders would be added into the progress totals.
                    _AssetDownloaderList.Clear();

                    JSONObject assetObject;
                    if (!_AssetParser.InitByAssetString(_GetExperienceAssetsString, out assetObject)) {
                        BelnoRex.LogWarning("download", " InitByAssetString failed ...");
                        Status = ContentDownloaderStatus.Error;
                        return;
                    }

                    _NotLargeAssetList.Clear();
                    _LargeAssetList.Clear();

                    // Null entries are skipped. Each asset goes to exactly one list, depending on
                    // IsLargeFile.
                    foreach (KeyValuePair<string, VeerAssetBase> kvp in _AssetParser.GetAssetDic()) {
                        var assetInfo = kvp.Value;
                        if (assetInfo == null) {
                            continue;
                        }

                        if (assetInfo.IsLargeFile()) {
                            _LargeAssetList.Add(assetInfo);
                        }
                        else {
                            _NotLargeAssetList.Add(assetInfo);
                        }
                    }


                    // Maps each remote thumbnail URL to its local path so the loaded sprites can
                    // be written to the right files. Assets sharing one thumbnail URL that still
                    // needs downloading are linked to the file of the first such asset.
                    var sceneThumbnailUrlToFilePathMap = new Dictionary<string, string>();
                    var downloadThumbnailUrlList = new List<string>();

                    foreach (var assetInfo in _LargeAssetList) {
                        if (assetInfo is VeerAssetImmersivePhoto) {
                            var photoAssetInfo = assetInfo as VeerAssetImmersivePhoto;
                            var url = photoAssetInfo.ThumbnailUrl;
                            if (string.IsNullOrEmpty(url)) {
                                continue;
                            }

                            // The thumbnail is stored as the asset id plus "t", for example id
                            // "a1" becomes "a1t". Other suffixes used here are "p" for photo, "v"
                            // for video and "m" for audio, so several files of one asset do not
                            // collide.
                            var thumbnailSaveFileName = photoAssetInfo.AssetId + "t";
                            // Ids that could escape the item folder or are not valid file names
                            // are skipped. Such an asset keeps its remote thumbnail link.
                            if (!IsPlainFileName(thumbnailSaveFileName)) {
                                continue;
                            }
                            var thumbnailSaveFilePath = DownloadFolderRootPath + thumbnailSaveFileName;
                            var thumbnailSaveFileUrl = ContentDownloadUtilities.FilePathToFileUrl(thumbnailSaveFilePath);
                            // The link is switched to the local file before the existence check,
                            // so files already present from an earlier run are also linked
                            // locally.
                            photoAssetInfo.ThumbnailUrl = thumbnailSaveFileUrl;

                            // An existing file is reused on resume and not fetched again.
                            if (File.Exists(thumbnailSaveFilePath)) {
                                continue;
                            }

                            if (sceneThumbnailUrlToFilePathMap.ContainsKey(url)) {
                                photoAssetInfo.ThumbnailUrl = ContentDownloadUtilities.FilePathToFileUrl(sceneThumbnailUrlToFilePathMap[url]);
                                continue;
                            }

                            downloadThumbnailUrlList.Add(url);
                            sceneThumbnailUrlToFilePathMap.Add(url, thumbnailSaveFilePath);
                        }
                        else if (assetInfo is VeerAssetImmersiveVideo) {
                            var video360asset = assetInfo as VeerAssetImmersiveVideo;
                            var url = video360asset.ThumbnailUrl;
                            if (string.IsNullOrEmpty(url)) {
                                continue;
                            }

                            var thumbnailSaveFileName = video360asset.AssetId + "t";
                            if (!IsPlainFileName(thumbnailSaveFileName)) {
                                continue;
                            }
                            var thumbnailSaveFilePath = DownloadFolderRootPath + thumbnailSaveFileName;
                            var thumbnailSaveFileUrl = ContentDownloadUtilities.FilePathToFileUrl(thumbnailSaveFilePath);
                            video360asset.ThumbnailUrl = thumbnailSaveFileUrl;

                            if (File.Exists(thumbnailSaveFilePath)) {
                                continue;
                            }

                            if (sceneThumbnailUrlToFilePathMap.ContainsKey(url)) {
                                video360asset.ThumbnailUrl = ContentDownloadUtilities.FilePathToFileUrl(sceneThumbnailUrlToFilePathMap[url]);
                                continue;
                            }

                            downloadThumbnailUrlList.Add(url);
                            sceneThumbnailUrlToFilePathMap.Add(url, thumbnailSaveFilePath);
                        }
                    }

                    // Thumbnails are loaded as sprites and re-encoded to JPG rather than saved as
                    // raw bytes. Null entries or a null result mean a failed load, which writes
                    // nothing and does not stop the download.
                    DynamicResourceModule.LoadUrlResourcesAsync<Sprite>(downloadThumbnailUrlList, (sceneThumbnailDic) => {
                        if (Status != ContentDownloaderStatus.Preparing) {
                            return;
                        }

                        if (sceneThumbnailDic != null) {
                            foreach (var kvp in sceneThumbnailDic) {
                                if (kvp.Value != null) {
                                    ContentDownloadUtilities.SaveTextureToJPGFile(kvp.Value.texture,
                                        sceneThumbnailUrlToFilePathMap[kvp.Key]);
                                }
                            }
                        }

                        // Small assets are written whole with their downloaded bytes. They follow
                        // the same naming rules as thumbnails but use the bare asset id.
                        var notLargeAssetUrlToFilePathMap = new Dictionary<string, string>();
                        var downloadNotLargeAssetsList = new List<string>();
                        foreach (var assetInfo in _NotLargeAssetList) {
                            var url = assetInfo.GetNotLargeFileUrl();
                            if (string.IsNullOrEmpty(url)) {
                                continue;
                            }

                            var notLargeMediaFileName = assetInfo.AssetId;
                            if (!IsPlainFileName(notLargeMediaFileName)) {
                                continue;
                            }
                            var notLargeMediaFilePath = DownloadFolderRootPath + notLargeMediaFileName;

                            // update file url
                            var notLargeMediaFileUrl = ContentDownloadUtilities.FilePathToFileUrl(notLargeMediaFilePath);
                            // As with thumbnails, the asset is relinked even when its file already
                            // exists or later fails to download.
                            assetInfo.SetNotLargeFileUrl(notLargeMediaFileUrl);

                            if (File.Exists(notLargeMediaFilePath)) {
                                continue;
                            }

                            if (notLargeAssetUrlToFilePathMap.ContainsKey(url)) {
                                assetInfo.SetNotLargeFileUrl(ContentDownloadUtilities.FilePathToFileUrl(notLargeAssetUrlToFilePathMap[url]));
                                continue;
                            }

                            downloadNotLargeAssetsList.Add(url);
                            notLargeAssetUrlToFilePathMap.Add(url, notLargeMediaFilePath);
                        }

                        // DownloadByteAssets calls back once after every URL has answered. A
                        // failed URL comes back as null: the others are written and the download
                        // fails, so a restart fetches only the missing files.
                        ContentDownloadUtilities.DownloadByteAssets(downloadNotLargeAssetsList,
                                                                        (byteAssetDic) => {
                                                                            if (Status != ContentDownloaderStatus.Preparing) {
                                                                                return;
                                                                            }

                                                                            foreach (var kvp in byteAssetDic) {
                                                                                if (kvp.Value != null) {
                                                                                    File.WriteAllBytes(
                                                                                        notLargeAssetUrlToFilePathMap[
                                                                                            kvp.Key], kvp.Value);
                                                                                }
                                                                                else {
                                                                                    Status = ContentDownloaderStatus.Error;
                                                                                }
                                                                            }
                                                                            if (Status == ContentDownloaderStatus.Error) {
                                                                                return;
                                                                            }

                                                                            // next, start large file downloader by _LargeAssetList
                                                                            var largeFileUrlToFilePathMap =
                                                                                new Dictionary<string, string>();
                                                                            // With no large assets the download is finished at
                                                                            // this point. The asset file then keeps the remote
                                                                            // links because Serialize is only written after the
                                                                            // large files finish.
                                                                            if (_LargeAssetList.Count == 0) {
                                                                                _bEntitySaved = true;
                                                                                CheckStatus();
                                                                            }
                                                                            else {
                                                                                foreach (var assetInfo in _LargeAssetList) {
                                                                                    if (assetInfo is
                                                                                        VeerAssetImmersivePhoto) {
                                                                                        var photoAssetInfo =
                                                                                            assetInfo as
                                                                                                VeerAssetImmersivePhoto;
                                                                                        // Large photos are always fetched at the "low"
                                                                                        // level. DownloadLevel does not affect the choice
                                                                                        // here.
                                                                                        var photoDefaultInfo =
                                                                                            photoAssetInfo
                                                                                                .GetDefaultDownloadPhotoInfo(
                                                                                                    "low");
                                                                                        if (photoDefaultInfo == null) {
                                                                                            continue;
                                                                                        }

                                                                                        var photoUrl =
                                                                                            photoDefaultInfo.path;
                                                                                        if (string.IsNullOrEmpty(
                                                                                            photoUrl)) {
                                                                                            continue;
                                                                                        }

                                                                                        var savePhotoFileName =
                                                                                            photoAssetInfo.AssetId +
                                                                                            "p";
                                                                                        if (!IsPlainFileName(
                                                                                            savePhotoFileName)) {
                                                                                            continue;
                                                                                        }
                                                                                        // An asset sharing an earlier asset's URL links that
                                                                                        // asset's file, the one that is downloaded.
                                                                                        if (largeFileUrlToFilePathMap.ContainsKey(photoUrl)) {
                                                                                            savePhotoFileName = largeFileUrlToFilePathMap[photoUrl];
                                                                                        }
                                                                                        var savePhotoFilePath =
                                                                                            DownloadFolderRootPath +
                                                                                            savePhotoFileName;
                                                                                        var photoFileUrl =
                                                                                            ContentDownloadUtilities
                                                                                                .FilePathToFileUrl(
                                                                                                    savePhotoFilePath);
                                                                                        // The parsed entry is changed in place, so the later
                                                                                        // Serialize call writes the local link.
                                                                                        photoDefaultInfo.path =
                                                                                            photoFileUrl;

                                                                                        // The key is the remote URL and the value a bare
                                                                                        // file name, since LargeFileDownloader takes the
                                                                                        // folder separately. SetAddValue keeps one entry per
                                                                                        // URL, so assets sharing a URL run only one
                                                                                        // download.
                                                                                        largeFileUrlToFilePathMap
                                                                                            .SetAddValue(photoUrl,
                                                                                                         savePhotoFileName);
                                                                                    }
                                                                                    else if (assetInfo is
                                                                                        VeerAssetImmersiveVideo) {
                                                                                        var video360asset =
                                                                                            assetInfo as
                                                                                                VeerAssetImmersiveVideo;
                                                                                        var videoDefaultInfo =
                                                                                            video360asset
                                                                                                .GetDownloadVideoInfo(
                                                                                                    "low");
                                                                                        if (videoDefaultInfo == null) {
                                                                                            continue;
                                                                                        }

                                                                                        var videoUrl =
                                                                                            videoDefaultInfo.path;
                                                                                        if (string.IsNullOrEmpty(
                                                                                            videoUrl)) {
                                                                                            continue;
                                                                                        }

                                                                                        var saveVideoFileName =
                                                                                            video360asset.AssetId +
                                                                                            "v";
                                                                                        if (!IsPlainFileName(
                                                                                            saveVideoFileName)) {
                                                                                            continue;
                                                                                        }
                                                                                        if (largeFileUrlToFilePathMap.ContainsKey(videoUrl)) {
                                                                                            saveVideoFileName = largeFileUrlToFilePathMap[videoUrl];
                                                                                        }
                                                                                        var saveVideoFilePath =
                                                                                            DownloadFolderRootPath +
                                                                                            saveVideoFileName;
                                                                                        var videoFileUrl =
                                                                                            ContentDownloadUtilities
                                                                                                .FilePathToFileUrl(
                                                                                                    saveVideoFilePath);
                                                                                        videoDefaultInfo.path =
                                                                                            videoFileUrl;

                                                                                        largeFileUrlToFilePathMap
                                                                                            .SetAddValue(videoUrl,
                                                                                                         saveVideoFileName);
                                                                                    }
                                                                                    else if (assetInfo is
                                                                                        CalneVik) {
                                                                                        var audioAsset =
                                                                                            assetInfo as
                                                                                                CalneVik;
                                                                                        var mediaInfoMp3 =
                                                                                            audioAsset
                                                                                                .GetMediaInfoMp3();
                                                                                        if (mediaInfoMp3 == null) {
                                                                                            continue;
                                                                                        }

                                                                                        var audioUrl =
                                                                                            mediaInfoMp3.path;
                                                                                        if (string.IsNullOrEmpty(
                                                                                            audioUrl)) {
                                                                                            continue;
                                                                                        }

                                                                                        var saveAudioFileName =
                                                                                            audioAsset.AssetId +
                                                                                            "m";
                                                                                        if (!IsPlainFileName(
                                                                                            saveAudioFileName)) {
                                                                                            continue;
                                                                                        }
                                                                                        if (largeFileUrlToFilePathMap.ContainsKey(audioUrl)) {
                                                                                            saveAudioFileName = largeFileUrlToFilePathMap[audioUrl];
                                                                                        }
                                                                                        var saveAudioFilePath =
                                                                                            DownloadFolderRootPath +
                                                                                            saveAudioFileName;
                                                                                        var audioFileUrl =
                                                                                            ContentDownloadUtilities
                                                                                                .FilePathToFileUrl(
                                                                                                    saveAudioFilePath);
                                                                                        mediaInfoMp3.path =
                                                                                            audioFileUrl;

                                                                                        largeFileUrlToFilePathMap
                                                                                            .SetAddValue(audioUrl,
                                                                                                         saveAudioFileName);
                                                                                    }
                                                                                }
                                                                            }


                                                                            // Completion is counted against distinct URLs, not
                                                                            // assets. Skipped assets are excluded.
                                                                            _LargeAssetCount =
                                                                                largeFileUrlToFilePathMap.Count;
                                                                            _AssetDownloaderFinishedCount = 0;

                                                                            // When every large asset was skipped the map is
                                                                            // empty: no downloader starts, so the download
                                                                            // finishes here.
                                                                            if (_LargeAssetList.Count > 0 && _LargeAssetCount == 0) {
                                                                                File.WriteAllText(AssetFileSavePath,
                                                                                                  _AssetParser.Serialize());
                                                                                _bEntitySaved = true;
                                                                                CheckStatus();
                                                                            }
                                                                            foreach (var urlPair in largeFileUrlToFilePathMap
                                                                            ) {
                                                                                // Set inside the loop so it only happens when at
                                                                                // least one downloader exists.
                                                                                Status = ContentDownloaderStatus
                                                                                    .Downloading;
                                                                                var downloader =
                                                                                    new LargeFileDownloader();
                                                                                _AssetDownloaderList.Add(downloader);
                                                                                // start download

                                                                                downloader.Start(
                                                                                    urlPair.Key, DownloadFolderRootPath,
                                                                                    urlPair.Value, (
                                                                                            status, downloaded,
                                                                                            size) => {
                                                                                            // Once any file has failed, later progress from the
                                                                                            // other downloaders is ignored and the error state
                                                                                            // stays.
                                                                                            if (Status ==
                                                                                                ContentDownloaderStatus
                                                                                                    .Error) {
                                                                                                return;
                                                                                            }


                                                                                            if (LargeFileDownloadStatus
                                                                                                .Downloading ==
                                                                                                status) {
                                                                                                Status =
                                                                                                    ContentDownloaderStatus
                                                                                                        .Downloading;
                                                                                                // Totals are summed over all downloaders, so the
                                                                                                // total rises as downloaders learn their sizes and
                                                                                                // is only final when every one has reported.
                                                                                                TotalSize =
                                                                                                    GetDownloadingTotalSize
                                                                                                        ();
                                                                                                DownloadedSize =
                                                                                                    GetDownloadingDownloadedSize
                                                                                                        ();
                                                                                            }
                                                                                            else if (
                                                                                                LargeFileDownloadStatus
                                                                                                    .Finished == status) {
                                                                                                TotalSize =
                                                                                                    GetDownloadingTotalSize
                                                                                                        ();
                                                                                                DownloadedSize =
                                                                                                    GetDownloadingDownloadedSize
                                                                                                        ();
                                                                                                _AssetDownloaderFinishedCount++;
                                                                                                // The last download to finish writes the asset file
                                                                                                // with local links and marks the entity as saved.
                                                                                                if (_AssetDownloaderFinishedCount ==
                                                                                                    _LargeAssetCount) {
                                                                                                    File.WriteAllText(
                                                                                                        AssetFileSavePath,
                                                                                                        _AssetParser
                                                                                                            .Serialize());
                                                                                                    _bEntitySaved =
                                                                                                        true;
                                                                                                    CheckStatus();
                                                                                                }
                                                                                            }
                                                                                            else if (
                                                                                                LargeFileDownloadStatus
                                                                                                    .Error == status) {
                                                                                                Status =
                                                                                                    ContentDownloaderStatus
                                                                                                        .Error;
                                                                                                // The other files stop too, so none reports
                                                                                                // progress on a retry before it starts again.
                                                                                                PauseDownloadInternal();
                                                                                            }
                                                                                        });
                                                                            }
                                                                        });
                    });
                }
            );
    }

    /// <summary>
    /// Sums the sizes known so far. A downloader that has not yet reported its size adds whatever
    /// its Size currently holds.
    /// </summary>
    private long GetDownloadingTotalSize() {
        long totalSize = 0L;
        for (int i = 0; i < _AssetDownloaderList.Count; i++) {
            totalSize += _AssetDownloaderList[i].Size;
        }

        return totalSize;
    }

    private long GetDownloadingDownloadedSize() {
        long downloadedSize = 0L;
        for (int i = 0; i < _AssetDownloaderList.Count; i++) {
            downloadedSize += _AssetDownloaderList[i].Downloaded;
        }

        return downloadedSize;
    }

    /// <summary>
    /// Rejects names that are empty, "." or "..", that contain a path separator, or that have
    /// characters not allowed in a file name, so every saved file stays directly inside the item
    /// folder.
    /// </summary>
    private static bool IsPlainFileName(string fileName) {
        return !string.IsNullOrEmpty(fileName) && fileName != "." && fileName != ".." &&
               fileName.IndexOf('/') < 0 && fileName.IndexOf('\\') < 0 &&
               fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
    }

    /// <summary>
    /// Stops the large-file downloads only. Thumbnail and small-asset requests already in flight
    /// run on, and their results are discarded by the status checks.
    /// </summary>
    protected override void PauseDownloadInternal() {
        foreach (var assetDownloader in _AssetDownloaderList) {
            assetDownloader.Stop();
        }
    }

    protected override void PauseAndWaitDownloadInternal() {
        foreach (var assetDownloader in _AssetDownloaderList) {
            assetDownloader.Stop();
        }
    }

    public static ExperienceDownloader CreateByContentInfo(ContentInfo contentInfo, string downloadLevel) {
        return new ExperienceDownloader(contentInfo, downloadLevel);
    }

    public static ExperienceDownloader CreateByExternal(ContentDownloaderExternal external) {
        return new ExperienceDownloader(external);
    }

    /// <summary>
    /// Persists level, hash and sizes so CreateByExternal can resume the download later.
    /// </summary>
    public override void ToExternalInternal(ContentDownloaderExternal external) {
        var entity = new ExperienceDownloaderExternal();
        entity.DownloadLevel = DownloadLevel;
        entity.DownloadedHash = DownloadHash;
        entity.TotalSize = TotalSize;
        entity.DownloadedSize = DownloadedSize;
        external.EntityExternal = entity;
    }
}
