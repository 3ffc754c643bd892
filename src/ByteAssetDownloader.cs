/*
 * Downloads a URL's raw bytes through SimpleHttpReq and keeps them in Data, tracking progress in
 * State and reporting the outcome once through the callback.
 */
using BestHTTP;
using UnityEngine;
using VeerYeast;
using System;

public class ByteAssetDownloader : BaseAssetDownloader
{
    public string Url;
    private SimpleHttpReq _Req;

    public byte[] Data;

    public ByteAssetDownloader(string url)
    {
        Url = url;
    }

    public override void StartDownload(OnDownloadAssetFinished callback)
    {
        State = DownloaderState.Downloading;

        // A null or empty URL fails at once and synchronously, with no request made.
        if (string.IsNullOrEmpty(Url))
        {
            State = DownloaderState.Failed;
            callback(false, "url is null or empty ...");
            return;
        }

        _Req = new SimpleHttpReq(
            new Uri(Url), 
            false, 
            true,
            delegate (SimpleHttpResult result, BestHTTP.HTTPResponse res, int reqId) {

                if (this == null) {
                    return;
                }

                // Only a Success result stores the response bytes; any other result leaves Data
                // unchanged and reports failure.
                var receivedOK = false;
                if (result == SimpleHttpResult.Success)
                {
                    Data = res.Data;
                    receivedOK = true;
                }

                if (receivedOK)
                {
                    // State is set before the callback runs, so IsDone already reads true inside a
                    // success callback.
                    State = DownloaderState.Success;
                    callback(true, null);
                }
                else
                {
                    State = DownloaderState.Failed;
                    callback(false, "preload failed ...");
                }
            }
        );
        _Req.Send(false);
    }

    public override float GetDownloadProcess()
    {
        return 0;
    }

    public override bool IsDone()
    {
        return State == DownloaderState.Success;
    }

    public override void Abort()
    {
        // Needs the request built by StartDownload; for an empty URL no request is ever made.
        _Req.Abort();
    }
}
