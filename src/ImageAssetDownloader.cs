/*
 * Downloads a texture through WWWTextureLoader and exposes it both as a Texture2D and as a lazily
 * built Sprite, with State and a single callback reporting the outcome.
 */
using BestHTTP;
using UnityEngine;
using VeerYeast;

public class ImageAssetDownloader : BaseAssetDownloader
{
    public string Url;
    private SimpleHttpReq _Req;

    public Texture2D DownloadedTexture;
    private Sprite _Sprite;
    public Sprite Sprite {
        get {
            // No texture yields null. Otherwise the Sprite is built on first read, and the same
            // one is returned afterwards even if DownloadedTexture is later replaced.
            if (DownloadedTexture == null) {
                return null;
            }
            if (_Sprite == null) {
                _Sprite = DownloadedTexture.ToSprite ();
            }
            return _Sprite;
        }
    }

    public ImageAssetDownloader(string url)
    {
        Url = url;
    }

    public override void StartDownload(OnDownloadAssetFinished callback)
    {
        State = DownloaderState.Downloading;

        if (string.IsNullOrEmpty(Url))
        {
            State = DownloaderState.Failed;
            callback(false, "url is null or empty ...");
            return;
        }

        WWWTextureLoader.Instance.DownloadTexture (Url, delegate(bool success, Texture2D texture) {
            // Success is judged by a non-null texture alone; the loader's success flag is ignored.
            // A failed load clears DownloadedTexture and passes a null message.
            if (texture != null) {
                DownloadedTexture = texture;
                State = DownloaderState.Success;
                callback (true, null);
            } else {
                DownloadedTexture = null;
                State = DownloaderState.Failed;
                callback (false, null);
            }
        });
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
        if (_Req != null) {
            _Req.Abort();
        }
    }
}
