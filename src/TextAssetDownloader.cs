/*
 * Downloads a URL as text through SimpleHttpReq into DownloadedText, setting State and calling the
 * callback once with the outcome.
 */
using BestHTTP;
using UnityEngine;
using VeerYeast;
using System;

public class TextAssetDownloader : BaseAssetDownloader
{
    public string Url;
    private SimpleHttpReq _Req;

    public string DownloadedText;


    public TextAssetDownloader(string url)
    {
        Url = url;
    }

    public override void StartDownload(OnDownloadAssetFinished callback)
    {
        State = DownloaderState.Downloading;

        // A null or empty URL fails synchronously without sending anything.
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

                var receivedOK = false;

                if (result == SimpleHttpResult.Success)
                {
                    DownloadedText = res.DataAsText;

                    // An empty body counts as failure even on HTTP success, though DownloadedText
                    // keeps whatever was read.
                    if (!string.IsNullOrEmpty(DownloadedText))
                    {
                        receivedOK = true;
                    }
                }

                if (receivedOK)
                {
                    // State changes before the callback runs, so IsDone reads true inside a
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
        // Relies on StartDownload having created _Req; an empty URL leaves it unset.
        _Req.Abort();
    }
}
