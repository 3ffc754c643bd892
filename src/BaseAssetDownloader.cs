/*
 * Common shape of the downloaders: an id, a state, and start, progress, done and abort operations
 * that each subclass supplies.
 */
using BestHTTP;
using UnityEngine;
using VeerYeast;

public abstract class BaseAssetDownloader : IAbortable
{
    public int DownloadId;
    public DownloaderState State;

    public abstract void StartDownload(OnDownloadAssetFinished callback);
    public abstract float GetDownloadProcess();
    public abstract bool IsDone();
    public abstract void Abort();
}
