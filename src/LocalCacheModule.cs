/*
 * On load, creates and initializes the avatar cache, the thumbnail cache and the content download
 * manager in that order, and exposes them as public fields. On unload, only the download manager
 * is notified. LocalCacheModuleMessage holds the message names for queue and downloaded-content
 * events.
 */
using VeerYeast;

public class LocalCacheModule : Singleton<LocalCacheModule>, IModule
{
		public LocalCacheModule()
		{
		}

		public void LoadModule()
		{
			UserAvatarCacheManager = new UserAvatarCacheManager();
			UserAvatarCacheManager.Init();
			ContentThumbnailCacheManager = new ContentThumbnailCacheManager();
			ContentThumbnailCacheManager.Init();
			ContentDownloadManager = new ContentDownloadManager();
			ContentDownloadManager.Init();
		}

		public void UnloadModule()
		{
			// LoadModule must have run first, since that is where the manager is created.
			ContentDownloadManager.OnUnloadModule();
		}

		public UserAvatarCacheManager UserAvatarCacheManager;

		public ContentThumbnailCacheManager ContentThumbnailCacheManager;

		public ContentDownloadManager ContentDownloadManager;
}

public class LocalCacheModuleMessage
{
		public LocalCacheModuleMessage()
		{
		}

		public const string OnQueueItemAdded = "LocalCacheModule_OnQueueItemAdded";

		public const string OnQueueItemRemoved = "LocalCacheModule_OnQueueItemRemoved";

		public const string OnQueueItemFinished = "LocalCacheModule_OnQueueItemFinished";

		public const string OnDownloadedContentAdded = "LocalCacheModule_OnDownloadedContentAdded";

		public const string OnDownloadedContentRemoved = "LocalCacheModule_OnDownloadedContentRemoved";
}
