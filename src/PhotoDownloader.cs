/*
 * Downloads one photo at the resolution the user chose. StartDownloadInternal finds that
 * resolution in the content's media list, points the entry at the local file URL, cuts the list
 * down to that entry and starts a single LargeFileDownloader. That downloader's callback updates
 * the sizes and, on finish, marks the entity saved and calls CheckStatus. CheckIfNeedRedownload
 * compares the recorded total with the size listed for the resolution, while the external
 * constructor and ToExternalInternal carry resolution and sizes between sessions.
 */
using BestHTTP;
using BestHTTP.Logger;
using ZendeBex;

public class PhotoDownloader : ContentDownloader {
    private PhotoDownloader(ContentInfo contentInfo, int selectedResolution) : base(contentInfo) {
        TargetResolution = selectedResolution;
    }

    /// <summary>
    /// Restores resolution and sizes from saved state; when the entity comes back null, the field
    /// defaults remain.
    /// </summary>
    private PhotoDownloader(ContentDownloaderExternal external) : base(external) {
        var entity = external.EntityExternalAsPhoto();
        if (entity != null) {
            TargetResolution = entity.Resolution;
            _TotalSize = entity.TotalSize;
            _DownloadedSize = entity.DownloadedSize;
        }
    }

    /// <summary>
    /// The resolution followed by PHOTO_FILE_NAME, so each resolution of one content gets its own
    /// file.
    /// </summary>
    public string PhotoFileSaveName {
        get { return TargetResolution + ContentDownloadConst.PHOTO_FILE_NAME; }
    }

    public string PhotoSavePath {
        get { return DownloadFolderRootPath + PhotoFileSaveName; }
    }

    /// <summary>
    /// ① Download User Selection
    /// </summary>
    public int TargetResolution = int.MinValue;

    /// <summary>
    /// Remote URL of the chosen resolution, captured before the media entry is rewritten to the
    /// local URL.
    /// </summary>
    public string TargetResolutionPhotoUrl { get; private set; }
    private LargeFileDownloader _PhotoDownloader { get; set; }

    /// <summary>
    /// long.MaxValue means no size was ever recorded, and CheckIfNeedRedownload then forces a
    /// redownload.
    /// </summary>
    private long _TotalSize = long.MaxValue;

    /// <summary>
    /// Stays at long.MinValue until it is restored from saved state or reported by the downloader.
    /// </summary>
    private long _DownloadedSize = long.MinValue;

    public override long TotalSize {
        get { return _TotalSize; }
        protected set { _TotalSize = value; }
    }

    public override long DownloadedSize {
        get { return _DownloadedSize; }
        protected set { _DownloadedSize = value; }
    }

    /// <summary>
    /// Asks for a redownload when no size was recorded or when the listed size differs, e.g. 5000
    /// recorded and 5200 listed. When no entry has TargetResolution, the answer is false.
    /// </summary>
    protected override void CheckIfNeedRedownload(System.Action<bool, string> callback) {
        if (TotalSize == long.MaxValue) {
            callback(true, " total size is not inited ... ");
            return;
        }

        var imageUrlList = ContentUtils.EntityAsImageInfo(DownloadingContent).media;
        // Searches from the end, so when two entries share a resolution, the later one decides.
        for (var index = imageUrlList.Count - 1; index >= 0; index--) {
            if (imageUrlList[index].resolution == TargetResolution) {
                if (imageUrlList[index].size != TotalSize) {
                    callback(true, " url size is not equal to recorded total size ... ");
                    return;
                }

                break;
            }
        }

        callback(false, null);
    }

    protected override void StartDownloadInternal() {
        // Cleared first, so a missing resolution cannot reuse a URL from an earlier start.
        TargetResolutionPhotoUrl = null;
        var imageUrlList = ContentUtils.EntityAsImageInfo(DownloadingContent).media;
        ImageUrl targetImageUrl = null;

        var targetResolution = TargetResolution;
        for (var index = imageUrlList.Count - 1; index >= 0; index--) {
            if (imageUrlList[index].resolution == targetResolution) {
                targetImageUrl = imageUrlList[index];
                TargetResolutionPhotoUrl = targetImageUrl.url;
                break;
            }
        }

        if (targetImageUrl == null) {
            Status = ContentDownloaderStatus.Error;
            BelnoRex.LogWarning("download",
                                 " StartDownloadInternal Error : Can't find resolution to download, resolution = " +
                                 TargetResolution);
            return;
        }

        // Modifies DownloadingContent: the chosen entry now holds the local file URL, and the list
        // below keeps only that entry.
        targetImageUrl.url = ContentDownloadUtilities.FilePathToFileUrl(PhotoSavePath);

        imageUrlList.Clear();
        imageUrlList.Add(targetImageUrl);
        StartMediaDownload();
    }

    protected override void PauseDownloadInternal() {
        if (_PhotoDownloader != null) {
            _PhotoDownloader.Stop();
        }
    }

    protected override void PauseAndWaitDownloadInternal() {
        if (_PhotoDownloader != null) {
            _PhotoDownloader.Stop();
        }
    }

    /// <summary>
    /// One downloader is created on first use and reused by later starts.
    /// </summary>
    private void StartMediaDownload() {
        if (_PhotoDownloader == null) {
            _PhotoDownloader = new LargeFileDownloader();
        }

        // An empty remote URL ends in Error before any request is made.
        if (string.IsNullOrEmpty(TargetResolutionPhotoUrl)) {
            BelnoRex.LogWarning("download", " download video target url is empty ...");
            Status = ContentDownloaderStatus.Error;
            return;
        }

        Status = ContentDownloaderStatus.Downloading;
        _PhotoDownloader.Start(TargetResolutionPhotoUrl, DownloadFolderRootPath, PhotoFileSaveName,
                               PhotoDownloadCallback);
    }

    /// <summary>
    /// Progress updates the sizes, Finished also marks the entity saved and calls CheckStatus, and
    /// Error sets Status to Error.
    /// </summary>
    private void PhotoDownloadCallback(LargeFileDownloadStatus status, long downloaded, long size) {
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

    public static PhotoDownloader CreateByContentInfo(ContentInfo contentInfo, int selectedResolution) {
        return new PhotoDownloader(contentInfo, selectedResolution);
    }

    public static PhotoDownloader CreateByExternal(ContentDownloaderExternal external) {
        return new PhotoDownloader(external);
    }

    /// <summary>
    /// Saves the resolution and sizes that the external constructor reads back.
    /// </summary>
    public override void ToExternalInternal(ContentDownloaderExternal external) {
        var entity = new PhotoDownloaderExternal();
        entity.Resolution = TargetResolution;
        entity.TotalSize = TotalSize;
        entity.DownloadedSize = DownloadedSize;
        external.EntityExternal = entity;
    }
}
