/*
 * Keeps a persistent queue of content downloads and a list of finished downloads, each saved as
 * JSON under the download root. Add and remove calls change the queue, post a message-hub event,
 * save the queue file and call CheckQueueAndRun, which limits how many downloaders are active.
 * Start and pause calls change an item's status and mostly call CheckQueueAndRun too. When a
 * downloader finishes, QueueItemFinishedCallback moves its content into the downloaded list and
 * saves both files. Init sets both file paths and loads the saved lists, so the load and save
 * methods depend on it having run; OnUnloadModule writes both lists back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;

public class ContentDownloadManager
{
	private const string _DOWNLOADING_CONTENT_FILE_NAME = "downloading";
	private const string _DOWNLOADED_CONTENT_FILE_NAME = "downloaded";

	/// <summary>
	/// Full paths of the two JSON files, built in Init by appending the file name directly to the
	/// root path with no separator added; null until Init runs.
	/// </summary>
	private string _DownloadingDataFullPath;
	private string _DownloadedDataFullPath;

	/// <summary>
	/// AddContentToQueue refuses a new item once the queue holds 99 items.
	/// </summary>
	private const int _MaxQueueCount = 99;
	/// <summary>
	/// Limit on items in Preparing or Downloading, kept by CheckQueueAndRun.
	/// </summary>
	private const int _MaxDownloadingCount = 3;

	/// <summary>
	/// Finished content, newest first because AddDownloadedContent inserts at index 0.
	/// </summary>
	private List<DownloadedContent> _DownloadedList = new List<DownloadedContent>();
	/// <summary>
	/// Queue order matters: CheckQueueAndRun starts Waiting items from the front, so earlier items
	/// get free slots first.
	/// </summary>
	private List<ContentDownloader> _DownloadingList = new List<ContentDownloader>();

  public ContentDownloadManager()
  {
  }

	/// <summary>
	/// The downloaded list is loaded before the queue; a missing file leaves that list as it was.
	/// </summary>
	public void Init()
	{
		this._DownloadingDataFullPath = ContentDownloadUtilities.GetReplacedSeparatorDownloadRootPath() + "downloading";
		this._DownloadedDataFullPath = ContentDownloadUtilities.GetReplacedSeparatorDownloadRootPath() + "downloaded";
		this.LoadDownloadedData();
		this.LoadDownloadingData();
	}

	/// <summary>
	/// Saves the downloaded list first, then the queue; SaveDownloadedData has no catch, so an I/O
	/// error there propagates and the queue is not saved.
	/// </summary>
	public void OnUnloadModule()
	{
		this.SaveDownloadedData();
		this.SaveDownloadingData();
	}

	/// <summary>
	/// Rebuilds the queue from the saved JSON; a missing file leaves the current queue untouched.
	/// </summary>
	private void LoadDownloadingData()
	{
		if (!File.Exists(this._DownloadingDataFullPath))
		{
			BelnoRex.Log(" queue data is not exist ...");
			return;
		}
		this._DownloadingList.Clear();
		try
		{
			string json = File.ReadAllText(this._DownloadingDataFullPath);
			List<ContentDownloaderExternal> list = ContentDownloaderExternal.DeserializeList(json);
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					ContentDownloader contentDownloader = ContentDownloader.CreateContentDownloaderByExternal(list[i]);
					// Restored items are Paused, so none resumes by itself: CheckQueueAndRun
					// starts only Waiting items, and a StartQueueItem call is needed.
					contentDownloader.Status = ContentDownloaderStatus.Paused;
					// The finished callback is attached here so a restored item still moves to the
					// downloaded list when done.
					contentDownloader.FinishedCallback = new ContentDownloader.OnDownloadingContentFinished(this.QueueItemFinishedCallback);
					// Items whose downloaded size already reaches the total are dropped, e.g. 500
					// of 500 bytes, and are not added to the downloaded list either; a total of 0
					// drops the item too.
					if (contentDownloader.DownloadedSize < contentDownloader.TotalSize)
					{
						this._DownloadingList.Add(contentDownloader);
					}
				}
			}
		}
		catch (Exception ex)
		{
			BelnoRex.LogWarning(ex.Message);
			BelnoRex.LogWarning(ex.StackTrace);
			// A read or parse failure discards the items restored so far, leaving an empty queue.
			this._DownloadingList.Clear();
		}
	}

	/// <summary>
	/// Converts each queue item to its external form and writes the JSON in UTF-8, creating the
	/// download root first if needed. Write errors are only logged, but serialization runs before
	/// the try, so an error there propagates.
	/// </summary>
	private void SaveDownloadingData()
	{
		List<ContentDownloaderExternal> list = new List<ContentDownloaderExternal>();
		for (int i = 0; i < this._DownloadingList.Count; i++)
		{
			ContentDownloaderExternal item = this._DownloadingList[i].ToExternal();
			list.Add(item);
		}
		string json = ContentDownloaderExternal.SerializeList(list).ToString();
		try
		{
			string downloadRootPath = ContentDownloadUtilities.GetReplacedSeparatorDownloadRootPath();
			if (!Directory.Exists(downloadRootPath))
			{
				Directory.CreateDirectory(downloadRootPath);
			}
			File.WriteAllText(this._DownloadingDataFullPath, json, Encoding.UTF8);
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogWarning(ex.Message);
			UnityEngine.Debug.LogWarning(ex.StackTrace);
		}
	}

	/// <summary>
	/// Video and Photo need a media entry whose resolution equals the requested one exactly, e.g.
	/// 1080 matches only an entry with 1080; Experience always passes and any other type fails. The
	/// type is compared here as the raw EntityType string, while AddContentToQueue picks a
	/// downloader through ContentUtils.GetEntityType.
	/// </summary>
	private bool HasResolution(ContentInfo content, int resolution)
	{
		if (content == null)
		{
			return false;
		}

		if (content.EntityType == "Video")
		{
			VideoInfo videoInfo = ContentUtils.EntityAsVideoInfo(content);
			List<VideoUrl> media = videoInfo.media;
			if (media == null)
			{
				return false;
			}
			for (int i = 0; i < media.Count; i++)
			{
				if (media[i].resolution == resolution)
				{
					return true;
				}
			}
			return false;
		}
		else if (content.EntityType == "Photo")
		{
			ImageInfo imageInfo = ContentUtils.EntityAsImageInfo(content);
			List<ImageUrl> media2 = imageInfo.media;
			if (media2 == null)
			{
				return false;
			}
			for (int j = 0; j < media2.Count; j++)
			{
				if (media2[j].resolution == resolution)
				{
					return true;
				}
			}
			return false;
		}
		else if (content.EntityType == "Experience")
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Checks run in this order and a failing one returns false with no side effects: null content,
	/// empty type, already queued, resolution missing, queue full, already downloaded. On success
	/// the item joins the end of the queue, an added event is posted, CheckQueueAndRun may start it
	/// if it is Waiting and a slot is free, and the queue is saved.
	/// </summary>
	public bool AddContentToQueue(ContentInfo content, int resolution)
	{
		if (content == null)
		{
			return false;
		}
		if (string.IsNullOrEmpty(content.EntityType))
		{
			return false;
		}
		if (this.IsContentQueued(content))
		{
			return false;
		}
		if (!this.HasResolution(content, resolution))
		{
			return false;
		}
		if (this._DownloadingList.Count >= _MaxQueueCount)
		{
			return false;
		}
		if (this.IsContentDownloaded(content))
		{
			return false;
		}
		ContentDownloader contentDownloader;
		if (ContentUtils.GetEntityType(content) == EEntityType.Video)
		{
			contentDownloader = VideoDownloader.CreateByContentInfo(content, resolution);
		}
		else if (ContentUtils.GetEntityType(content) == EEntityType.Image)
		{
			contentDownloader = PhotoDownloader.CreateByContentInfo(content, resolution);
		}
		else if (ContentUtils.GetEntityType(content) == EEntityType.Experience)
		{
			// Experience downloads take no resolution, so null is passed instead.
			contentDownloader = ExperienceDownloader.CreateByContentInfo(content, null);
		}
		else
		{
			BelnoRex.LogWarning(" AddContentToQueue falsed for content entity type not supported : " + content.EntityType);
			return false;
		}
		// Links completion back to QueueItemFinishedCallback, which moves the item to the
		// downloaded list.
		contentDownloader.FinishedCallback = new ContentDownloader.OnDownloadingContentFinished(this.QueueItemFinishedCallback);
		this._DownloadingList.Add(contentDownloader);
		MessageHubModule.Post(this, "LocalCacheModule_OnQueueItemAdded");
		this.CheckQueueAndRun();
		this.SaveDownloadingData();
		return true;
	}

	/// <summary>
	/// Resolves the safe id through ContentDownloadUtilities and removes the queued item matching
	/// it and the entity type; false if the id is empty or nothing matches.
	/// </summary>
	public bool RemoveContentFromQueue(ContentInfo content)
	{
		if (content == null)
		{
			return false;
		}
		if (string.IsNullOrEmpty(content.EntityType))
		{
			return false;
		}
		string safeIdFromContentInfo = ContentDownloadUtilities.GetSafeIdFromContentInfo(content);
		return !string.IsNullOrEmpty(safeIdFromContentInfo) && this.RemoveContentFromQueue(safeIdFromContentInfo, content.EntityType);
	}

	/// <summary>
	/// With byRef true the item is found by reference to its DownloaderItemInfo; with false, by the
	/// info's safe id and type. Only the by-reference branch sets Discard after pausing. Its folder
	/// is deleted before the item leaves the list, then the removal is posted, the queue saved and
	/// a freed slot refilled.
	/// </summary>
	public bool RemoveContentFromQueue(ContentDownloaderItemInfo queueItemInfo, bool byRef = true)
	{
		if (queueItemInfo == null)
		{
			return false;
		}
		if (byRef)
		{
			for (int i = 0; i < this._DownloadingList.Count; i++)
			{
				if (this._DownloadingList[i].DownloaderItemInfo == queueItemInfo)
				{
					this._DownloadingList[i].Pause();
					this._DownloadingList[i].Status = ContentDownloaderStatus.Discard;
					string downloadFolderRootPath = this._DownloadingList[i].DownloadFolderRootPath;
					DeleteFolderIfAny(downloadFolderRootPath);
					this._DownloadingList.RemoveAt(i);
					MessageHubModule.Post(this, "LocalCacheModule_OnQueueItemRemoved");
					this.SaveDownloadingData();
					this.CheckQueueAndRun();
					return true;
				}
			}
			return false;
		}
		else
		{
			return this.RemoveContentFromQueue(queueItemInfo.SafeId, queueItemInfo.EntityType);
		}
	}

	/// <summary>
	/// Removes the first queued item whose id and type both match, with the same steps as the
	/// by-reference overload except that the status is not set to Discard.
	/// </summary>
	public bool RemoveContentFromQueue(string safeId, string entityType)
	{
		if (string.IsNullOrEmpty(safeId) || string.IsNullOrEmpty(entityType))
		{
			return false;
		}
		for (int i = 0; i < this._DownloadingList.Count; i++)
		{
			if (this._DownloadingList[i].SafeId == safeId && this._DownloadingList[i].EntityType == entityType)
			{
				this._DownloadingList[i].Pause();
				string downloadFolderRootPath = this._DownloadingList[i].DownloadFolderRootPath;
				DeleteFolderIfAny(downloadFolderRootPath);
				this._DownloadingList.RemoveAt(i);
				MessageHubModule.Post(this, "LocalCacheModule_OnQueueItemRemoved");
				this.SaveDownloadingData();
				this.CheckQueueAndRun();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Out-of-range indexes are ignored.
	/// </summary>
	public void RemoveQueueItemByIndex(int index)
	{
		if (index < 0 || index >= this._DownloadingList.Count)
		{
			return;
		}
		this._DownloadingList[index].Pause();
		string downloadFolderRootPath = this._DownloadingList[index].DownloadFolderRootPath;
		// As in the other remove methods, the item is removed from the list even when its folder
		// can't be deleted.
		DeleteFolderIfAny(downloadFolderRootPath);
		this._DownloadingList.RemoveAt(index);
		MessageHubModule.Post(this, "LocalCacheModule_OnQueueItemRemoved");
		this.SaveDownloadingData();
		this.CheckQueueAndRun();
	}

	/// <summary>
	/// Deletes a download folder with its files. An empty path is skipped and an I/O error is
	/// ignored, so the caller's removal goes on.
	/// </summary>
	private static void DeleteFolderIfAny(string folderPath)
	{
		if (!string.IsNullOrEmpty(folderPath))
		{
			try
			{
				Directory.Delete(folderPath, true);
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Matches on content.SafeId directly, while most lookups here derive the id through
	/// GetSafeIdFromContentInfo; an empty id returns null.
	/// </summary>
	public ContentDownloaderItemInfo GetQueueItemInfoByContent(ContentInfo content)
	{
		if (content == null)
		{
			return null;
		}
		string safeId = content.SafeId;
		if (string.IsNullOrEmpty(safeId))
		{
			return null;
		}
		for (int i = 0; i < this._DownloadingList.Count; i++)
		{
			if (this._DownloadingList[i].EntityType == content.EntityType && this._DownloadingList[i].SafeId == safeId)
			{
				return this._DownloadingList[i].DownloaderItemInfo;
			}
		}
		return null;
	}

	private bool IsContentQueued(string safeId, string entityType)
	{
		if (!string.IsNullOrEmpty(safeId))
		{
			for (int i = 0; i < this._DownloadingList.Count; i++)
			{
				if (this._DownloadingList[i].EntityType == entityType && this._DownloadingList[i].SafeId == safeId)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// False when the derived id is empty; otherwise it needs a match on both id and entity type.
	/// </summary>
	public bool IsContentQueued(ContentInfo content)
	{
		string safeIdFromContentInfo = ContentDownloadUtilities.GetSafeIdFromContentInfo(content);
		if (!string.IsNullOrEmpty(safeIdFromContentInfo))
		{
			for (int i = 0; i < this._DownloadingList.Count; i++)
			{
				if (this._DownloadingList[i].EntityType == content.EntityType && this._DownloadingList[i].SafeId == safeIdFromContentInfo)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the by-reference lookup, so a different info object with the same id and type does not
	/// count as queued.
	/// </summary>
	public bool IsContentQueued(ContentDownloaderItemInfo queueInfo)
	{
		return !(this.GetQueueItem(queueInfo, true) == null);
	}

	private ContentDownloader GetQueueItem(ContentInfo content)
	{
		string safeIdFromContentInfo = ContentDownloadUtilities.GetSafeIdFromContentInfo(content);
		if (!string.IsNullOrEmpty(safeIdFromContentInfo))
		{
			for (int i = 0; i < this._DownloadingList.Count; i++)
			{
				if (this._DownloadingList[i].EntityType == content.EntityType && this._DownloadingList[i].SafeId == safeIdFromContentInfo)
				{
					return this._DownloadingList[i];
				}
			}
		}
		return null;
	}

	private ContentDownloader GetQueueItem(string safeId, string media_type)
	{
		if (!string.IsNullOrEmpty(safeId))
		{
			for (int i = 0; i < this._DownloadingList.Count; i++)
			{
				if (this._DownloadingList[i].EntityType == media_type && this._DownloadingList[i].SafeId == safeId)
				{
					return this._DownloadingList[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// byRef true compares info objects by reference; false matches the info's safe id and entity
	/// type through the string overload.
	/// </summary>
	private ContentDownloader GetQueueItem(ContentDownloaderItemInfo queueInfo, bool byRef = true)
	{
		if (byRef)
		{
			for (int i = 0; i < this._DownloadingList.Count; i++)
			{
				if (this._DownloadingList[i].DownloaderItemInfo == queueInfo)
				{
					return this._DownloadingList[i];
				}
			}
			return null;
		}
		else
		{
			return this.GetQueueItem(queueInfo.SafeId, queueInfo.EntityType);
		}
	}

	/// <summary>
	/// Only items not already Preparing, Downloading or Finished are set to Waiting, e.g. a Paused
	/// item. CheckQueueAndRun starts it at once if fewer than 3 are running; otherwise it stays
	/// Waiting until a later finish, removal or pause reruns the check.
	/// </summary>
	public void StartQueueItem(ContentInfo content)
	{
		if (content == null)
		{
			return;
		}
		ContentDownloader queueItem = this.GetQueueItem(content);
		if (queueItem == null)
		{
			return;
		}
		if (queueItem.Status != ContentDownloaderStatus.Preparing && queueItem.Status != ContentDownloaderStatus.Downloading && queueItem.Status != ContentDownloaderStatus.Finished)
		{
			queueItem.Status = ContentDownloaderStatus.Waiting;
			this.CheckQueueAndRun();
		}
	}

	/// <summary>
	/// Same steps as the ContentInfo overload, but the item is found by reference to its info
	/// object.
	/// </summary>
	public void StartQueueItem(ContentDownloaderItemInfo queueInfo)
	{
		if (queueInfo == null)
		{
			return;
		}
		ContentDownloader queueItem = this.GetQueueItem(queueInfo, true);
		if (queueItem == null)
		{
			return;
		}
		if (queueItem.Status != ContentDownloaderStatus.Preparing && queueItem.Status != ContentDownloaderStatus.Downloading && queueItem.Status != ContentDownloaderStatus.Finished)
		{
			queueItem.Status = ContentDownloaderStatus.Waiting;
			this.CheckQueueAndRun();
		}
	}

	/// <summary>
	/// Index form of StartQueueItem; out-of-range indexes are ignored.
	/// </summary>
	public void StartQueueItemByIndex(int index)
	{
		if (index < 0 || index >= this._DownloadingList.Count)
		{
			return;
		}
		ContentDownloader contentDownloader = this._DownloadingList[index];
		if (contentDownloader.Status != ContentDownloaderStatus.Preparing && contentDownloader.Status != ContentDownloaderStatus.Downloading && contentDownloader.Status != ContentDownloaderStatus.Finished)
		{
			contentDownloader.Status = ContentDownloaderStatus.Waiting;
			this.CheckQueueAndRun();
		}
	}

	/// <summary>
	/// Only Downloading, Preparing or Waiting items are paused; CheckQueueAndRun then gives any
	/// freed slot to the next Waiting item.
	/// </summary>
	public void PauseQueueItem(ContentInfo content)
	{
		if (content == null)
		{
			return;
		}
		ContentDownloader queueItem = this.GetQueueItem(content);
		if (queueItem == null)
		{
			return;
		}
		if (queueItem.Status == ContentDownloaderStatus.Downloading || queueItem.Status == ContentDownloaderStatus.Preparing || queueItem.Status == ContentDownloaderStatus.Waiting)
		{
			queueItem.Pause();
			this.CheckQueueAndRun();
		}
	}

	public void PauseQueueItem(ContentDownloaderItemInfo queueInfo)
	{
		if (queueInfo == null)
		{
			return;
		}
		ContentDownloader queueItem = this.GetQueueItem(queueInfo, true);
		if (queueItem == null)
		{
			return;
		}
		if (queueItem.Status == ContentDownloaderStatus.Downloading || queueItem.Status == ContentDownloaderStatus.Preparing || queueItem.Status == ContentDownloaderStatus.Waiting)
		{
			queueItem.Pause();
			this.CheckQueueAndRun();
		}
	}

	/// <summary>
	/// Pauses with no status check and no CheckQueueAndRun call, so no waiting item is started
	/// here.
	/// </summary>
	public void PauseQueueItemByIndex(int index)
	{
		if (index < 0 || index >= this._DownloadingList.Count)
		{
			return;
		}
		this._DownloadingList[index].Pause();
	}

	/// <summary>
	/// Keeps at most 3 items in Preparing or Downloading. Any running item found after the first 3
	/// is paused back to waiting. If fewer than 3 are running, Waiting items are started until 3 run.
	/// </summary>
	private void CheckQueueAndRun()
	{
		if (this._DownloadingList.Count <= 0)
		{
			return;
		}
		// First pass counts active items in queue order. With Downloading, Downloading, Waiting,
		// Downloading, Downloading, items 0, 1 and 3 bring the count to 3, so item 4 gets
		// PauseAndWait.
		int runningCount = 0;
		for (int i = 0; i < this._DownloadingList.Count; i++)
		{
			ContentDownloader contentDownloader = this._DownloadingList[i];
			if (runningCount >= _MaxDownloadingCount && (contentDownloader.Status == ContentDownloaderStatus.Preparing || contentDownloader.Status == ContentDownloaderStatus.Downloading))
			{
				contentDownloader.PauseAndWait();
			}
			// Checked after the pause above, so an item counts only if it still has a running
			// status afterwards.
			if (contentDownloader.Status == ContentDownloaderStatus.Preparing || contentDownloader.Status == ContentDownloaderStatus.Downloading)
			{
				runningCount++;
			}
		}
		if (runningCount >= _MaxDownloadingCount)
		{
			return;
		}
		// Second pass, e.g. with 1 running and Waiting items at positions 2 and 5: both are
		// started in queue order and the count reaches 3.
		for (int j = 0; j < this._DownloadingList.Count; j++)
		{
			// runningCount counts each item started here, so the loop stops once 3 are running.
			if (runningCount >= _MaxDownloadingCount)
			{
				break;
			}
			ContentDownloader contentDownloader2 = this._DownloadingList[j];
			if (contentDownloader2.Status == ContentDownloaderStatus.Waiting)
			{
				contentDownloader2.StartDownload();
				runningCount++;
			}
		}
	}

	/// <summary>
	/// The content is added to the downloaded list before the item leaves the queue; then the
	/// finish is posted, the queue saved and the slot refilled. If the item is not Finished,
	/// AddDownloadedContent only warns, but the item is still removed from the queue.
	/// </summary>
	private void QueueItemFinishedCallback(ContentDownloader item)
	{
		this.AddDownloadedContent(item);
		this._DownloadingList.Remove(item);
		MessageHubModule.Post(this, "LocalCacheModule_OnQueueItemFinished");
		this.SaveDownloadingData();
		this.CheckQueueAndRun();
	}

	public int GetQueueItemCount()
	{
		return this._DownloadingList.Count;
	}

	/// <summary>
	/// Null for an out-of-range index.
	/// </summary>
	public ContentDownloaderItemInfo GetQueueItemInfoByIndex(int index)
	{
		if (index < 0 || index >= this._DownloadingList.Count)
		{
			return null;
		}
		return this._DownloadingList[index].DownloaderItemInfo;
	}

	/// <summary>
	/// Returns a new list in queue order that holds the items' own info objects.
	/// </summary>
	public List<ContentDownloaderItemInfo> GetAllQueueItemInfo()
	{
		List<ContentDownloaderItemInfo> list = new List<ContentDownloaderItemInfo>();
		for (int i = 0; i < this._DownloadingList.Count; i++)
		{
			list.Add(this._DownloadingList[i].DownloaderItemInfo);
		}
		return list;
	}

	/// <summary>
	/// Builds into a local list that is assigned after the try, so entries read before a failure
	/// are kept. Entries failing Check are skipped, and a missing file leaves the current list
	/// unchanged.
	/// </summary>
	private void LoadDownloadedData()
	{
		if (!File.Exists(this._DownloadedDataFullPath))
		{
			BelnoRex.Log("downloaded data is not exist ...");
			return;
		}
		List<DownloadedContent> list = new List<DownloadedContent>();
		try
		{
			string json = File.ReadAllText(this._DownloadedDataFullPath);
			List<DownloadedContentExternal> externalList = FastJson.Deserialize<List<DownloadedContentExternal>>(json);
			if (externalList != null)
			{
				for (int i = 0; i < externalList.Count; i++)
				{
					DownloadedContent downloadedContent = DownloadedContent.CreateDownloadedContentByExternal(externalList[i]);
					if (downloadedContent.Check())
					{
						list.Add(downloadedContent);
					}
				}
			}
		}
		catch (Exception ex)
		{
			BelnoRex.Log(ex.Message);
			BelnoRex.Log(ex.StackTrace);
		}
		this._DownloadedList = list;
	}

	/// <summary>
	/// Has no catch: a serialization or write error reaches the caller, and the list in memory
	/// stays as it is.
	/// </summary>
	private void SaveDownloadedData()
	{
		List<DownloadedContentExternal> list = this._DownloadedList.Select((DownloadedContent content) => content.GetExternal()).ToList<DownloadedContentExternal>();
		string json = FastJson.Serialize(list);
		string downloadRootPath = ContentDownloadUtilities.GetReplacedSeparatorDownloadRootPath();
		if (!Directory.Exists(downloadRootPath))
		{
			Directory.CreateDirectory(downloadRootPath);
		}
		File.WriteAllText(this._DownloadedDataFullPath, json, Encoding.UTF8);
	}

	/// <summary>
	/// Records only Finished downloaders that have content; the entry goes to the front, the list
	/// is saved, then the added event is posted.
	/// </summary>
	private void AddDownloadedContent(ContentDownloader downloader)
	{
		if (downloader.Status != ContentDownloaderStatus.Finished)
		{
			BelnoRex.LogWarning("AddDownloadedContent but downloader not finished ...");
			return;
		}
		ContentInfo downloadingContent = downloader.DownloadingContent;
		if (downloadingContent == null)
		{
			return;
		}
		DownloadedContent item = DownloadedContent.CreateDownloadedContentByContent(downloadingContent);
		this._DownloadedList.Insert(0, item);
		this.SaveDownloadedData();
		MessageHubModule.Post(this, "LocalCacheModule_OnDownloadedContentAdded");
	}

	/// <summary>
	/// Returns the first entry matching both id and type, or null if none does.
	/// </summary>
	private DownloadedContent GetDownloadedItem(string safeId, string entityType)
	{
		for (int i = 0; i < this._DownloadedList.Count; i++)
		{
			if (this._DownloadedList[i].SafeId == safeId && this._DownloadedList[i].EntityType == entityType)
			{
				return this._DownloadedList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// An unknown id does nothing: no event and no save.
	/// </summary>
	public void RemoveContentFromDownloaded(string safeId, string entityType)
	{
		DownloadedContent downloadedItem = this.GetDownloadedItem(safeId, entityType);
		if (downloadedItem != null)
		{
			this._DownloadedList.Remove(downloadedItem);
			// The folder is found from the safe id alone, not the entity type. A failure to delete
			// the folder is ignored, so the removal is still posted and saved.
			string contentDownloadRootPath = ContentDownloadUtilities.GetContentDownloadRootPath(safeId);
			DeleteFolderIfAny(contentDownloadRootPath);
			MessageHubModule.Post(this, "LocalCacheModule_OnDownloadedContentRemoved");
			this.SaveDownloadedData();
		}
	}

	/// <summary>
	/// An empty derived id does nothing.
	/// </summary>
	public void RemoveContentFromDownloaded(ContentInfo content)
	{
		string safeIdFromContentInfo = ContentDownloadUtilities.GetSafeIdFromContentInfo(content);
		if (!string.IsNullOrEmpty(safeIdFromContentInfo))
		{
			this.RemoveContentFromDownloaded(safeIdFromContentInfo, content.EntityType);
		}
	}

	/// <summary>
	/// Newest first, following the list order.
	/// </summary>
	public List<ContentInfo> GetAllDownloadedContentInfo()
	{
		List<ContentInfo> list = new List<ContentInfo>();
		for (int i = 0; i < this._DownloadedList.Count; i++)
		{
			list.Add(this._DownloadedList[i].DownloadContentInfo);
		}
		return list;
	}

	public ContentInfo GetDownloadedContentInfo(string safeId, string entityType)
	{
		for (int i = 0; i < this._DownloadedList.Count; i++)
		{
			if (this._DownloadedList[i].SafeId == safeId && this._DownloadedList[i].EntityType == entityType)
			{
				return this._DownloadedList[i].DownloadContentInfo;
			}
		}
		return null;
	}

	public object GetDownloadedContentUrlObject(ContentInfo content)
	{
		string safeIdFromContentInfo = ContentDownloadUtilities.GetSafeIdFromContentInfo(content);
		return this.GetDownloadedContentUrlObject(safeIdFromContentInfo, content.EntityType);
	}

	/// <summary>
	/// Returns the first media entry of a downloaded video or photo; null for other types or for
	/// content that is not downloaded.
	/// </summary>
	public object GetDownloadedContentUrlObject(string safeId, string media_type)
	{
		ContentInfo downloadedContentInfo = this.GetDownloadedContentInfo(safeId, media_type);
		if (downloadedContentInfo == null)
		{
			return null;
		}
		if (downloadedContentInfo.EntityType == "Video")
		{
			return ContentUtils.EntityAsVideoInfo(downloadedContentInfo).media[0];
		}
		if (downloadedContentInfo.EntityType == "Photo")
		{
			return ContentUtils.EntityAsImageInfo(downloadedContentInfo).media[0];
		}
		return null;
	}

	public bool IsContentDownloaded(string safeId, string entityType)
	{
		for (int i = 0; i < this._DownloadedList.Count; i++)
		{
			if (this._DownloadedList[i].SafeId == safeId && this._DownloadedList[i].EntityType == entityType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// False when the derived id is empty; otherwise it needs an exact match on id and entity type.
	/// </summary>
	public bool IsContentDownloaded(ContentInfo content)
	{
		string safeIdFromContentInfo = ContentDownloadUtilities.GetSafeIdFromContentInfo(content);
		return !string.IsNullOrEmpty(safeIdFromContentInfo) && this.IsContentDownloaded(safeIdFromContentInfo, content.EntityType);
	}

	public int GetDownloadedContentCount()
	{
		return this._DownloadedList.Count;
	}
}
