/*
 * Test buttons that start or pause each item in the content download queue by index, or remove the
 * first item when the queue is not empty. Every call goes through the LocalCacheModule singleton's
 * ContentDownloadManager.
 */
using UnityEngine;
using VeerYeast;

public class LocalCacheModuleTest : GUITestBase
{
		public LocalCacheModuleTest()
		{
		}

		public void Test_AddDownload()
		{
		}

		public void Test_StartQueue()
		{
			// The count is read once, before the loop starts.
			int queueItemCount = Singleton<LocalCacheModule>.Instance.ContentDownloadManager.GetQueueItemCount();
			for (int i = 0; i < queueItemCount; i++)
			{
				Singleton<LocalCacheModule>.Instance.ContentDownloadManager.StartQueueItemByIndex(i);
			}
		}

		public void Test_PauseQueue()
		{
			int queueItemCount = Singleton<LocalCacheModule>.Instance.ContentDownloadManager.GetQueueItemCount();
			for (int i = 0; i < queueItemCount; i++)
			{
				Singleton<LocalCacheModule>.Instance.ContentDownloadManager.PauseQueueItemByIndex(i);
			}
		}

		public void Test_RemoveFirstInQueue()
		{
			int queueItemCount = Singleton<LocalCacheModule>.Instance.ContentDownloadManager.GetQueueItemCount();
			if (queueItemCount > 0)
			{
				Singleton<LocalCacheModule>.Instance.ContentDownloadManager.RemoveQueueItemByIndex(0);
			}
		}

		private void Start()
		{
		}

		public string SafeIdToAdd = string.Empty;

		public string EntityTypeToAdd = "Video";

		public int ResolutionToAdd = 1080;
}
