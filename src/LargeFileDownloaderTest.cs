/*
 * Test page that downloads the url field into a downloadtest folder under the app's persistent
 * data path and can stop it again. It passes -1 so that any existing file is resumed. Progress and
 * completion go to the app console, and stops go to the log.
 */
using UnityEngine;

public class LargeFileDownloaderTest : GUITestBase
{
		public LargeFileDownloaderTest()
		{
		}

		public void Test_StartDownload()
		{
			string saveDirectory = Application.persistentDataPath + "/downloadtest/";
			UnityEngine.Debug.Log(saveDirectory);
			downloader.Start(url, saveDirectory, saveFileName, new LargeFileDownloadCallback(DownloadCallback), -1L);
		}

		public void Test_StopDownload()
		{
			downloader.Stop();
		}

		/// <summary>
		/// An Error status falls through with no message.
		/// </summary>
		private void DownloadCallback(LargeFileDownloadStatus status, long downloaded, long size)
		{
			if (status == LargeFileDownloadStatus.Downloading)
			{
				App.AddConsoleDebug("DownloadTest", "Downloading: " + downloaded.ToString() + "/" + size.ToString());
				return;
			}
			if (status == LargeFileDownloadStatus.Finished)
			{
				App.AddConsoleDebug("DownloadTest", "Download Finished");
				return;
			}
			if (status == LargeFileDownloadStatus.Stopped)
			{
				BelnoRex.Log("Download Stopped");
				return;
			}
		}

		public string url = "https://cdn.example/sample/2160p/index.mp4?sign=SIGNATURE_PLACEHOLDER&t=EXPIRY_PLACEHOLDER";

		public string saveFileName = "test.mp4";

		private LargeFileDownloader downloader = new LargeFileDownloader();
}
