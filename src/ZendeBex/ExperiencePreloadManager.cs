/*
 * Keeps one downloader per asset, starts every unit not yet started, and counts finished,
 * succeeded and failed units so that one callback can fire when the last one completes. Each
 * StartLoadAllAsset call increments a run id and stamps it on every unit in the dictionary. A
 * completion callback counts only while its unit's stamp matches the latest id. Only Image360
 * assets get a downloader; other types are skipped.
 */
using UnityEngine; using UnityEngine.Events; using System.Collections; using System.Collections.Generic; using VeerYeast;
namespace ZendeBex {
public class ExperiencePreloadManager : MonoSingleton<ExperiencePreloadManager>
{
	Dictionary<VeerAssetBase, BaseAssetDownloader> _PreloadDic = new Dictionary<VeerAssetBase, BaseAssetDownloader>();
	int _PreloadId = 0;
	int _PreloadTotalCount = 0;
	int _PreloadFinishCount = 0;
	int _PreloadSuccessCount = 0;
	int _PreloadFailedCount = 0;

	public void ResetPreloadAsset()
	{
		_PreloadDic.Clear();
	}

	public void AddPreloadAsset(VeerAssetBase veerAsset, AssetType inType)
	{
		if (veerAsset == null)
		{
			return;
		}
		// A duplicate asset is ignored and the first downloader is kept.
		if (_PreloadDic.ContainsKey(veerAsset))
		{
			return;
		}

		switch (inType)
		{
			case AssetType.Image360:
				_PreloadDic.Add(veerAsset, new AssetImmersivePhotoDownloader(veerAsset as VeerAssetImmersivePhoto));
				break;
			default:
				break;
		}
	}

	public void StartLoadAllAsset(UnityAction onFinished)
	{
		_PreloadTotalCount = _PreloadDic.Count;
		_PreloadFinishCount = 0;
		_PreloadSuccessCount = 0;
		_PreloadFailedCount = 0;
		_PreloadId++;
		int thisId = _PreloadId;

		// With nothing to load, onFinished runs at once and the loop below has nothing to visit.
		if (_PreloadDic.Count == 0)
		{
			UpdatePreloadInfoText();
			onFinished();
		}

		foreach (var unit in _PreloadDic.Values)
		{

			// reload
			if (unit.State == DownloaderState.NotStart)
			{
				unit.DownloadId = thisId;
				unit.StartDownload((success, error) =>
				{
					// The unit's stamp is compared with the latest run id when the callback fires.
					// A unit restamped by a newer run still counts. A unit left out of that run,
					// for example after ResetPreloadAsset cleared the dictionary, is ignored.
					if (unit.DownloadId != _PreloadId)
					{
						return;
					}
					_PreloadFinishCount++;
					if (success) _PreloadSuccessCount++;
					else _PreloadFailedCount++;
					UpdatePreloadInfoText();
					// The total was captured at the start and includes units that had already
					// succeeded or failed. Those were counted as finished in the loop without
					// being downloaded again.
					if (_PreloadFinishCount == _PreloadTotalCount) onFinished();
				});
			}

			// success
			else if (unit.State == DownloaderState.Success)
			{
				unit.DownloadId = thisId;
				_PreloadSuccessCount++;
				_PreloadFinishCount++;;
			}

			// failed
			else if (unit.State == DownloaderState.Failed)
			{
				unit.DownloadId = thisId;
				_PreloadFailedCount++;
				_PreloadFinishCount++;
			}

			// loading
			else if (unit.State == DownloaderState.Downloading)
			{
				unit.DownloadId = thisId;
				BelnoRex.LogError("strange ... a preload unit is in loading state when StartLoadAllAsset ...");
			}

		}
		UpdatePreloadInfoText();
	}

	void UpdatePreloadInfoText()
	{
		string logStr = string.Empty;
		logStr += "_PreloadId : " + _PreloadId;
		logStr += "\n_PreloadTotalCount : " + _PreloadTotalCount;
		logStr += "\n_PreloadFinishCount : " + _PreloadFinishCount;
		logStr += "\n_PreloadSuccessCount : " + _PreloadSuccessCount;
		logStr += "\n_PreloadFailedCount : " + _PreloadFailedCount;
		if (_PreloadTotalCount == _PreloadFinishCount)
		{
			logStr += "\nFinished...";
		}
		App.AddConsoleDebug("experience preload", logStr);
	}

	public BaseAssetDownloader GetPreloadUnit(VeerAssetBase veerAssetBase) {
		if (_PreloadDic.ContainsKey(veerAssetBase))
		{
			return _PreloadDic[veerAssetBase];
		}
		return null;
	}
}
}
