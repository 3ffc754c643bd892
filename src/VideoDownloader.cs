/*
 * Downloads one video at the resolution the user chose, in the same way the photo downloader
 * handles images. StartDownloadInternal picks the matching media entry, rewrites it to the local
 * file URL, trims the list to that entry and starts one LargeFileDownloader. Its callback drives
 * TotalSize, DownloadedSize and completion. Size comparison decides whether a saved download must
 * restart, and resolution and sizes round-trip through the external entity.
 */
using BestHTTP;
using BestHTTP.Logger;
using ZendeBex;

public class VideoDownloader : ContentDownloader {
    private VideoDownloader(ContentInfo contentInfo, int selectedResolution) : base(contentInfo) {
        TargetResolution = selectedResolution;
    }

    /// <summary>
    /// A null entity leaves resolution at int.MinValue and the sizes at their defaults.
    /// </summary>
    private VideoDownloader(ContentDownloaderExternal external) : base(external) {
        var entity = external.EntityExternalAsVideo();
        if (entity != null) {
            TargetResolution = entity.Resolution;
            _TotalSize = entity.TotalSize;
            _DownloadedSize = entity.DownloadedSize;
        }
    }

    /// <summary>
    /// The resolution followed by VIDEO_FILE_NAME, e.g. a resolution of 1080 gives "1080" plus that
    /// constant.
    /// </summary>
    public string VideoFileSaveName {
        get { return TargetResolution + ContentDownloadConst.VIDEO_FILE_NAME; }
    }

    public string VideoSavePath {
        get { return DownloadFolderRootPath + VideoFileSaveName; }
    }

    /// <summary>
    /// ① Download User Selection
    /// </summary>
    public int TargetResolution = int.MinValue;

    /// <summary>
    /// Remote URL of the chosen entry, kept after the entry itself is rewritten to point locally.
    /// </summary>
    public string TargetResolutionVideoUrl { get; private set; }
    private LargeFileDownloader _VideoDownloader { get; set; }

    /// <summary>
    /// long.MaxValue is the "never recorded" value that CheckIfNeedRedownload tests for.
    /// </summary>
    private long _TotalSize = long.MaxValue;

    public override long TotalSize {
        get { return _TotalSize; }
        protected set { _TotalSize = value; }
    }

    /// <summary>
    /// Starts at zero unless it is restored or reported by the downloader.
    /// </summary>
    private long _DownloadedSize;

    public override long DownloadedSize {
        get { return _DownloadedSize; }
        protected set { _DownloadedSize = value; }
    }

    /// <summary>
    /// Forces a redownload when the total was never recorded or when the listed size for
    /// TargetResolution no longer matches it. A resolution missing from the list answers false.
    /// </summary>
    protected override void CheckIfNeedRedownload(System.Action<bool, string> callback) {
        if (TotalSize == long.MaxValue) {
            callback(true, " total size is not inited ... ");
            return;
        }

        var videoUrlList = ContentUtils.EntityAsVideoInfo(DownloadingContent).media;
        // Scans backwards, so the last entry with the resolution is the one compared.
        for (var index = videoUrlList.Count - 1; index >= 0; index--) {
            if (videoUrlList[index].resolution == TargetResolution) {
                if (videoUrlList[index].size != TotalSize) {
                    callback(true, " url size is not equal to recorded total size ... ");
                    return;
                }

                break;
            }
        }

        callback(false, null);
    }

    protected override void StartDownloadInternal() {
        // Reset so that a failed lookup leaves the URL empty.
        TargetResolutionVideoUrl = null;
        var videoUrlList = ContentUtils.EntityAsVideoInfo(DownloadingContent).media;
        VideoUrl targetVideoUrl = null;

        var targetResolution = TargetResolution;
        // Same backward scan as the check above, so both pick the same entry.
        for (var index = videoUrlList.Count - 1; index >= 0; index--) {
            if (videoUrlList[index].resolution == targetResolution) {
                targetVideoUrl = videoUrlList[index];
                TargetResolutionVideoUrl = targetVideoUrl.url;
                break;
            }
        }

        if (targetVideoUrl == null) {
            Status = ContentDownloaderStatus.Error;
            BelnoRex.LogWarning("download",
                                 " StartDownloadInternal Error : Can't find resolution to download, resolution = " +
                                 TargetResolution);
            return;
        }

        // Modifies the content's media list: the chosen entry now points at the local file, and
        // all other entries are removed below.
        targetVideoUrl.url = ContentDownloadUtilities.FilePathToFileUrl(VideoSavePath);

        videoUrlList.Clear();
        videoUrlList.Add(targetVideoUrl);
        StartMediaDownload();
    }

    protected override void PauseDownloadInternal() {
        if (_VideoDownloader != null) {
            _VideoDownloader.Stop();
        }
    }

    protected override void PauseAndWaitDownloadInternal() {
        if (_VideoDownloader != null) {
            _VideoDownloader.Stop();
        }
    }

    /// <summary>
    /// The downloader is created once and reused by later starts.
    /// </summary>
    private void StartMediaDownload() {
        if (_VideoDownloader == null) {
            _VideoDownloader = new LargeFileDownloader();
        }

        // With no remote URL the download fails before any request is made.
        if (string.IsNullOrEmpty(TargetResolutionVideoUrl)) {
            BelnoRex.LogWarning("download", " download video target url is empty ...");
            Status = ContentDownloaderStatus.Error;
            return;
        }

        Status = ContentDownloaderStatus.Downloading;
        _VideoDownloader.Start(TargetResolutionVideoUrl, DownloadFolderRootPath, VideoFileSaveName,
                               VideoDownloadCallback);
    }

    /// <summary>
    /// Translates downloader states: progress copies the sizes, Finished also marks the entity
    /// saved and runs CheckStatus, and Error sets Status to Error.
    /// </summary>
    private void VideoDownloadCallback(LargeFileDownloadStatus status, long downloaded, long size) {
        if (LargeFileDownloadStatus.Downloading == status) {
            Status = ContentDownloaderStatus.Downloading;
            TotalSize = size;
            DownloadedSize = downloaded;
        }
        else if (LargeFileDownloadStatus.Finished == status) {
            TotalSize = size;
            DownloadedSize = downloaded;
            _bEntitySaved = true;
            CheckStatus();
        }
        else if (LargeFileDownloadStatus.Error == status) {
            Status = ContentDownloaderStatus.Error;
        }
    }

    public static VideoDownloader CreateByContentInfo(ContentInfo contentInfo, int selectedResolution) {
        return new VideoDownloader(contentInfo, selectedResolution);
    }

    public static VideoDownloader CreateByExternal(ContentDownloaderExternal external) {
        return new VideoDownloader(external);
    }

    /// <summary>
    /// Persists the resolution and sizes that the external constructor restores.
    /// </summary>
    public override void ToExternalInternal(ContentDownloaderExternal external) {
        var entity = new VideoDownloaderExternal();
        entity.Resolution = TargetResolution;
        entity.TotalSize = TotalSize;
        entity.DownloadedSize = DownloadedSize;
        external.EntityExternal = entity;
    }
}
