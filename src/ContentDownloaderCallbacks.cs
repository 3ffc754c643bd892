/*
 * Callback types for content downloads: one reports that a ContentDownloader finished, the other
 * reports a large file's status with downloaded and size counts.
 */
using UnityEngine;
using UnityEngine.Networking;

public delegate void OnDownloadingContentFinished(ContentDownloader downloading);

public enum LargeFileDownloadStatus
{
    Stopped,
    Downloading,
    Finished,
    Error,
}

public delegate void LargeFileDownloadCallback(LargeFileDownloadStatus status, long downloaded, long size);
