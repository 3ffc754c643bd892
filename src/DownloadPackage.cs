using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Groups asset downloaders by id and counts how many finished, succeeded and failed across one
/// download run.
/// </summary>
public class DownloadPackage
	{
	private Dictionary<string, BaseAssetDownloader> _DownloaderDic;
	int _DownloadId;
	int _TotalCount;
	int _FinishCount;
	int _SuccessCount;
	int _FailedCount;
	UnityAction _OnFinished;

	public DownloadPackage()
	{
		
	}

	/// <summary>
	/// Empty ids, ids already added and AssetType.None are ignored, so adding the same id twice
	/// keeps the first downloader.
	/// </summary>
	public void AddDownloadAsset(string inId, AssetType inType)
	{
		if(string.IsNullOrEmpty(inId))
			return;

		if(_DownloaderDic == null)
		{
			_DownloaderDic = new Dictionary<string, BaseAssetDownloader>();
		}

		if(_DownloaderDic.ContainsKey(inId))
			return;

		switch(inType)
		{
		case AssetType.Text:
			_DownloaderDic.Add(inId, new TextAssetDownloader(inId));
			break;
		case AssetType.Texture:
			_DownloaderDic.Add(inId, new ImageAssetDownloader(inId));
			break;
		case AssetType.MP3:
			_DownloaderDic.Add(inId, new MP3AssetDownloader(inId));
			break;
		case AssetType.None:
			break;
		}
	}

	public void StartLoadAllAsset(UnityAction onFinished)
	{
		// The total is taken before the loop; completion is also checked after the loop, so a
		// package with no assets still calls onFinished.
		if(_DownloaderDic == null)
		{
			_DownloaderDic = new Dictionary<string, BaseAssetDownloader>();
		}
		_OnFinished = null;
		_TotalCount = _DownloaderDic.Count;
		_FinishCount = 0;
		_SuccessCount = 0;
		_FailedCount = 0;

		_DownloadId = AssetDownloadModule.AutoGetDownloadId();

		// Units that already succeeded or failed are counted as finished right away, so a second
		// run only downloads units still in NotStart.
		foreach(BaseAssetDownloader preloadUnit in _DownloaderDic.Values)
		{
			if(preloadUnit.State == DownloaderState.NotStart)
			{
				preloadUnit.DownloadId = _DownloadId;

				OnDownloadAssetFinished cb = (success, error) =>
				{
					// one of the package 's content finished... 
					_FinishCount++;

					if(success)
						_SuccessCount++;
					else
						_FailedCount++;

					GetDownloadInfo();

					// The handler is set only after the loop, so a synchronous completion inside
					// StartDownload is reported once all units are counted.
					CheckFinished();
				};
				preloadUnit.StartDownload(cb);
			}
			else if(preloadUnit.State == DownloaderState.Success)
			{
				// record state ... 
				preloadUnit.DownloadId = _DownloadId;
				_SuccessCount++;
				_FinishCount++;
			}
			else if(preloadUnit.State == DownloaderState.Failed)
			{
				// record state ... 
				preloadUnit.DownloadId = _DownloadId;
				_FailedCount++;
				_FinishCount++;
			}
			else if(preloadUnit.State == DownloaderState.Downloading)
			{
				// record state ... sth. strange...
				preloadUnit.DownloadId = _DownloadId;
				BelnoRex.LogError("strange ... a preload unit is in loading state when StartLoadAllAsset ...");
			}
		}

		GetDownloadInfo();

		_OnFinished = onFinished;
		CheckFinished();
	}

	private void CheckFinished()
	{
		if(_OnFinished != null && _FinishCount == _TotalCount)
		{
			UnityAction done = _OnFinished;
			_OnFinished = null;
			done();
		}
	}

	public string GetDownloadInfo()
	{
		string msg = string.Empty;
		msg += "_DownloadId : " + _DownloadId;
		msg += "\n_PreloadTotalCount : " + _TotalCount;
		msg += "\n_PreloadFinishCount : " + _FinishCount;
		msg += "\n_PreloadSuccessCount : " + _SuccessCount;
		msg += "\n_PreloadFailedCount : " + _FailedCount;

		if(_TotalCount == _FinishCount)
		{
			msg += "\nFinished...";
		}

		return msg;
	}

	/// <summary>
	/// Throws if no asset was ever added, because the dictionary is only created in
	/// AddDownloadAsset or StartLoadAllAsset.
	/// </summary>
	public BaseAssetDownloader GetDownloader(string inId)
	{
		if(_DownloaderDic.ContainsKey(inId))
		{
			return _DownloaderDic[inId];
		}
		return null;
	}

	/// <summary>
	/// Returns null when the id is unknown or belongs to a non-text downloader.
	/// </summary>
	public string GetText(string inId)
	{
		if(_DownloaderDic.ContainsKey(inId))
		{
			TextAssetDownloader unit = _DownloaderDic[inId] as TextAssetDownloader;
			if(unit != null)
			{
				return unit.DownloadedText;
			}
		}
		return null;
	}

	public Texture2D GetTexture2D(string inId)
	{
		if(_DownloaderDic.ContainsKey(inId))
		{
			ImageAssetDownloader unit = _DownloaderDic[inId] as ImageAssetDownloader;
			if(unit != null)
			{
				return unit.DownloadedTexture;
			}
		}
		return null;
	}

	public Sprite GetSprite(string inId)
	{
		if(_DownloaderDic.ContainsKey(inId))
		{
			ImageAssetDownloader unit = _DownloaderDic[inId] as ImageAssetDownloader;
			if(unit != null)
			{
				return unit.Sprite;
			}
		}
		return null;
	}
	}
