/*
 * Fetches a URL as text with a BestHTTP request. It sets State and reports success only when the
 * response is 200 or 304 and carries non-empty text.
 */
using UnityEngine; using System; using BestHTTP;
namespace ZendeBex {
public class TextAssetDownloader : BaseAssetDownloader {

	public string        Url;
    public string        DownloadedText;

	public TextAssetDownloader(string url)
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
		HTTPRequest request = new HTTPRequest(new Uri(Url), false, true, (originalRequest, response) =>
		{
			bool isSuccessful = false;
			// A null response, any other status code, or an empty body all end in failure. With an
			// empty body, DownloadedText is still assigned before that.
			if (response != null &&
			    (response.StatusCode == 200 || // Ok
			     response.StatusCode == 304) ){ // Value of url is not modified after the last downloading
				DownloadedText = response.DataAsText;
				if (!string.IsNullOrEmpty(DownloadedText)) {
					isSuccessful = true;
				}
			}

      		if (isSuccessful) {
                State = DownloaderState.Success;
				callback(true, null);
			}
			else {
                State = DownloaderState.Failed;
                callback(false, "preload failed ...");
			}
		});

		request.Send ();
	}

	/// <summary>
	/// No progress is tracked; the value stays 0 throughout.
	/// </summary>
	public override float GetDownloadProcess()
	{
		return 0;
	}

    public override bool IsDone()
    {
        return State == DownloaderState.Success;
    }
}
}
