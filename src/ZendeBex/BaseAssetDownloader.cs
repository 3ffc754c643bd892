/*
 * Abstract asset downloader. StartDownload begins work with a finish callback; subclasses report
 * progress and completion when polled.
 */
using BestHTTP;
using UnityEngine;

namespace ZendeBex
{
    public abstract class BaseAssetDownloader
    {
        public int DownloadId;
        public DownloaderState State;

        public abstract void StartDownload(OnDownloadAssetFinished callback);

        public abstract float GetDownloadProcess();

        public abstract bool IsDone();
    }
}
