/*
 * Static helpers that fetch experiences and size their downloads, plus UI placement utilities.
 * GetExperience, GetExperienceStreaming and GetAssets send API requests keyed by an id and turn
 * the JSON reply into strings for a callback. The size functions reuse GetExperience, parse its
 * asset string with VeerAssetParser, and total the byte sizes of photo, video and ogg audio
 * variants, either per quality tier or for the "low" downloads. The remaining methods map
 * normalized coordinates onto a sphere, create and anchor RectTransforms, and split long log text
 * into pieces.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZendeBex;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using BestHTTP;
using System.Linq;

public class ExperienceUtils
{
	/// <summary>
	/// These are the field names read from the experience reply; the script and assets strings sit
	/// inside the "data" object.
	/// </summary>
	public const string GET_EXPERIENCE_FIELD_DATA = "data";
	public const string GET_EXPERIENCE_FIELD_SCRIPT = "script";
	public const string GET_EXPERIENCE_FIELD_ASSETS = "assets";

	/// <summary>
	/// For every callback below, error is null both on success and on abort or network failure;
	/// only reply-parsing problems set it.
	/// </summary>
	public delegate void GetExperienceCallback(BestHTTP.SimpleHttpResult reqResult, string scriptString, string assetString, int reqId, string error);
	public delegate void GetExperienceStreamingCallback(BestHTTP.SimpleHttpResult reqResult, string scriptString, int reqId, string error);
	public delegate void GetAssetsCallback(BestHTTP.SimpleHttpResult reqResult, string assetString, int reqId, string error);
	/// <summary>
	/// Default radius, in world units, used by GetWorldPositionViaCoor2D and its variant.
	/// </summary>
	public const float EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE = 570.0f;


	public static SimpleHttpReq GetExperience(string safeId, GetExperienceCallback callback)
	{
		// The id is the only entry in ApiFormatList for the GET_EXPERIENCE API.
		BaseApiInstance param = new BaseApiInstance();
		param.ApiId = HttpApiConst.GET_EXPERIENCE.ApiId;
		param.ApiFormatList = new System.Collections.Generic.List<string>();
		param.ApiFormatList.Add(safeId);
		
		return HttpApiUtils.SendBaseApiRequest(param, delegate (SimpleHttpResult result, HTTPResponse res, int reqId)
		{
			// Only abort and network failure return early; any other result value goes on to
			// parsing and is passed through to the callback unchanged.
			if (result == SimpleHttpResult.Abort || result == SimpleHttpResult.FailedForNetwork)
			{
				callback(result, null, null, reqId, null);
				return;
			}
			
			// A reply that is not JSON reports an error string while keeping the original result
			// value.
			JSONObject jsonObj = JSONObject.Create(res.DataAsText);
			if (jsonObj == null)
			{
				BelnoRex.LogWarning(res.DataAsText);
				callback(result, null, null, reqId, " GetExperienceCallback success but failed to parse to json ...");
				return;
			}
            if (!jsonObj.HasField(GET_EXPERIENCE_FIELD_DATA))
            {
                BelnoRex.LogWarning(res.DataAsText);
                callback(result, null, null, reqId, " GetExperienceCallback no data field ...");
                return;
            }
            // Both script and assets must be present; a reply with just one of them is treated as
            // a failure.
            JSONObject contentData = jsonObj[GET_EXPERIENCE_FIELD_DATA];
            if (!contentData.HasField(GET_EXPERIENCE_FIELD_SCRIPT) || !contentData.HasField(GET_EXPERIENCE_FIELD_ASSETS))
			{
				BelnoRex.LogWarning(res.DataAsText);
				callback(result, null, null, reqId, " GetExperienceCallback no script or assets field ...");
				return;
			}

			string strScript = (string)contentData[GET_EXPERIENCE_FIELD_SCRIPT];
			string strAssets = (string)contentData[GET_EXPERIENCE_FIELD_ASSETS];

			// A development switch replaces only the script with a local one; the assets string
			// still comes from the server.
			if (DevTemp.Instance.bUseLocalExperienceScript)
			{
			    strScript = DevTemp.Instance.LocalExperienceScript;
			}

			callback(result, strScript, strAssets, reqId, null);
			return;
			
		});
	}

	/// <summary>
	/// Follows the same flow as GetExperience against GET_EXPERIENCE_STREAMING, but only the script
	/// field is required and there is no assets string or local script override.
	/// </summary>
	public static SimpleHttpReq GetExperienceStreaming(string safeId, GetExperienceStreamingCallback callback)
	{
		BaseApiInstance param = new BaseApiInstance();
		param.ApiId = HttpApiConst.GET_EXPERIENCE_STREAMING.ApiId;
		param.ApiFormatList = new System.Collections.Generic.List<string>();
		param.ApiFormatList.Add(safeId);
		
		return HttpApiUtils.SendBaseApiRequest(param, delegate (SimpleHttpResult result, HTTPResponse res, int reqId)
		{
			if (result == SimpleHttpResult.Abort || result == SimpleHttpResult.FailedForNetwork)
			{
				callback(result, null, reqId, null);
				return;
			}
			
			JSONObject jsonObj = JSONObject.Create(res.DataAsText);
			if (jsonObj == null)
			{
				BelnoRex.LogWarning(res.DataAsText);
				callback(result, null, reqId , " GetExperienceStreamingCallback success but failed to parse to json ...");
				return;
			}
            if (!jsonObj.HasField(GET_EXPERIENCE_FIELD_DATA))
            {
                BelnoRex.LogWarning(res.DataAsText);
                callback(result, null, reqId, " GetExperienceStreamingCallback no data field ...");
                return;
            }
            JSONObject contentData = jsonObj[GET_EXPERIENCE_FIELD_DATA];
            if (!contentData.HasField(GET_EXPERIENCE_FIELD_SCRIPT))
			{
				BelnoRex.LogWarning(res.DataAsText);
				callback(result, null, reqId, " GetExperienceStreamingCallback no script field ...");
				return;
			}
            string strScript = (string)contentData[GET_EXPERIENCE_FIELD_SCRIPT];
            callback(result, strScript, reqId, null);
            return;
		});
	}

	public static ExpressButton AddExpressButton(GameObject go, bool bWithGazeSupported = true)
	{
		try
		{
			ExpressButton comp = go.GetAddComponent<ExpressButton>();
			
			// GetComponentInChildren checks go itself before its children, so a Graphic on go
			// still wins when children exist.
			if (comp.transform.childCount != 0)
			{
				//有子节点的情况下 要找子节点的Graphic 作为点击区域
				comp.targetGraphic = go.GetComponentInChildren<Graphic>();
			}
			else
			{
				comp.targetGraphic = go.GetComponent<Graphic>(); //需要有点击区域，所以这里获取Graphic
			}
			
			// Gaze support is added by default; pass false for click-only buttons.
			if (bWithGazeSupported)
			{
				//添加注视支持
				GazeActionUIButton gazeComp = comp.GetAddComponent<GazeActionUIButton>();
				gazeComp.triggerTime = 2.0f;
				gazeComp.continuousGaze = false;
			}
			
			return comp;
		}
		catch (Exception ee)
		{
			// Any exception during setup is logged and turned into a null return, so callers must
			// check for null.
			BelnoRex.LogError(ee.ToString());
			return null;
		}
	}

	/// <summary>
	/// Computes the total download bytes for each quality tier of an experience from its asset
	/// JSON, keyed from 0 (lowest) upward. It returns null when the asset string cannot be parsed.
	/// Example: a photo with 4096 and 8192 variants plus a video with 1080, 1440 and 2160 variants
	/// gives 3 tiers: tier 0 = photo low + video low, tier 1 = photo low + video mid, tier 2 =
	/// photo high + video high. Ogg audio adds to all three.
	/// </summary>
	public static Dictionary<int, long > _GetExperienceSizeMap(string assetString)
	{
		Dictionary<int, long> targetMap = new Dictionary<int, long>();
		List<long> tierSizes = new List<long>();

		List<int> variantCounts = new List<int>();
		int tierCount = 0;

		VeerAssetParser instAssetParser = new VeerAssetParser();
		JSONObject assetJson = null;
		
		if (!instAssetParser.InitByAssetString(assetString, out assetJson))
		{
			return null;
		}
		
		// The first pass only records each photo and video asset's variant count, so the tier
		// count can be taken from the largest.
		foreach (KeyValuePair<string, VeerAssetBase> element in instAssetParser.GetAssetDic())
		{
			VeerAssetBase asset = element.Value;
			
			if (asset is VeerAssetImmersivePhoto)
			{
				VeerAssetImmersivePhoto temp = (asset as VeerAssetImmersivePhoto);

				int tempCount = temp.PhotoInfoList.Count;
				variantCounts.Add(tempCount);
			}
			else if (asset is VeerAssetImmersiveVideo)
			{
                VeerAssetImmersiveVideo temp = (asset as VeerAssetImmersiveVideo);

				int tempCount = temp.VideoUrlInfoList.Count;
				variantCounts.Add(tempCount);
			}
			
			//进行从大到小的排序
			variantCounts = variantCounts.OrderByDescending(x => x).ToList();
			
		}

        if (variantCounts.Count != 0)
        {
            // The tier count is the largest variant count of any photo or video asset, capped at 3.
            // For example, 5 variants give 3 tiers, and 2 variants give 2 tiers.
            tierCount = variantCounts[0] <= 3 ? variantCounts[0] : 3;
        }
        

		for(var i=0;i<tierCount; i++)
		{
			tierSizes.Add(0);
		}

		// The second pass adds sizes into the tiers. A variant's resolution only decides which
		// named download is looked up; the sizes come from GetDefaultDownloadPhotoInfo and
		// GetDownloadVideoInfo.
		foreach (KeyValuePair<string, VeerAssetBase> element in instAssetParser.GetAssetDic())
		{
			VeerAssetBase asset = element.Value;
			
			if (asset is VeerAssetImmersivePhoto)
			{
				VeerAssetImmersivePhoto temp = (asset as VeerAssetImmersivePhoto);

				int tempCount = temp.PhotoInfoList.Count;
				List<ImmersivePhotoAssetInfo> sortedPhotoInfos = temp.PhotoInfoList;
				sortedPhotoInfos = sortedPhotoInfos.OrderBy(x => x.resolution).ToList();
				ImmersivePhotoAssetInfo photoInfo = null;

				// A single photo variant goes into every tier: 4096 looks up "low", 8192 looks up
				// "high", and any other resolution skips the asset.
				if (tempCount == 1)
				{
					if(temp.PhotoInfoList[0].resolution == 4096)
					{
						photoInfo = temp.GetDefaultDownloadPhotoInfo("low");
					}
					if(temp.PhotoInfoList[0].resolution == 8192)
					{
						photoInfo = temp.GetDefaultDownloadPhotoInfo("high");
					}
					if (photoInfo == null)
						continue;
					for(var i=0;i< tierSizes.Count; i++)
					{
						tierSizes[i] += photoInfo.size;
					}
				}
				else
				{
					// With several photo variants, 4096 feeds tier 0 (two tiers) or tiers 0 and 1
					// (three tiers), 8192 feeds the top tier, and other resolutions add nothing.
					for (int i = 0; i < tempCount; i++)
					{
						if (sortedPhotoInfos[i].resolution == 4096)
						{
							photoInfo = temp.GetDefaultDownloadPhotoInfo("low");

							if (tierSizes.Count == 2)
							{
								tierSizes[0] += photoInfo.size;
							}
							else if (tierSizes.Count == 3)
							{
								tierSizes[0] += photoInfo.size;
								tierSizes[1] += photoInfo.size;
							}
						}
						else if (sortedPhotoInfos[i].resolution == 8192)
						{
							photoInfo = temp.GetDefaultDownloadPhotoInfo("high");

							if (tierSizes.Count == 2)
							{
								tierSizes[1] += photoInfo.size;
							}
							else if (tierSizes.Count == 3)
							{
								tierSizes[2] += photoInfo.size;
							}
						}
					}
				}
				if (photoInfo == null)
					continue;
			}
			else if (asset is VeerAssetImmersiveVideo)
			{
				VeerAssetImmersiveVideo temp = (asset as VeerAssetImmersiveVideo);

                List<ImmersiveVideoAssetInfo> targetlist = new List<ImmersiveVideoAssetInfo>();

				int tempCount = temp.VideoUrlInfoList.Count;
				ImmersiveVideoAssetInfo videoInfo = null;

				// A video whose only variant is 720 contributes its "special" download to every
				// tier.
				if (tempCount == 1 && (temp.VideoUrlInfoList[0].resolution == 720))
				{
					videoInfo = temp.GetDownloadVideoInfo("special");
					for (var i = 0; i < tierSizes.Count; i++)
					{
						tierSizes[i] += videoInfo.size;
					}
				}
				else
				{
					// Otherwise 720 variants are dropped and the rest are sorted ascending, so
					// 1080, 1440 and 2160 map to low, mid and high in that order.
					for (int i = 0; i < tempCount; i++){
						if (temp.VideoUrlInfoList[i].resolution != 720)
						{
	                        targetlist.Add(temp.VideoUrlInfoList[i]);
                        }
					}
					targetlist = targetlist.OrderBy(x => x.resolution).ToList();
                    // A single remaining variant is added to every tier; a resolution other than
                    // 1080, 1440 or 2160 skips the asset.
                    if (targetlist.Count == 1)
                    {
                        if(targetlist[0].resolution == 1080)
                        {
                            videoInfo = temp.GetDownloadVideoInfo("low");
                        }
                        else if(targetlist[0].resolution == 1440)
                        {
                            videoInfo = temp.GetDownloadVideoInfo("mid");
                        }
                        else if(targetlist[0].resolution == 2160)
                        {
                            videoInfo = temp.GetDownloadVideoInfo("high");
                        }
                        if (videoInfo == null)
                            continue;
                        for (var i = 0; i < tierSizes.Count; i++)
                        {
                            tierSizes[i] += videoInfo.size;
                        }
                    }
                    // With three variants sorted by resolution, tier i takes the i-th smallest.
                    // This assumes tierSizes already has 3 entries.
                    if (targetlist.Count == 3)
                    {
                        for(int i=0;i< targetlist.Count;i++)
                        {
                            if(targetlist[i].resolution == 1080)
                            {
                                videoInfo = temp.GetDownloadVideoInfo("low");
                            }
                            else if (targetlist[i].resolution == 1440)
                            {
                                videoInfo = temp.GetDownloadVideoInfo("mid");
                            }
                            else if (targetlist[i].resolution == 2160)
                            {
                                videoInfo = temp.GetDownloadVideoInfo("high");
                            }
                            tierSizes[i] += videoInfo.size;
                        }
                    }
                    else if (targetlist.Count == 2)
                    {
                        long lowSize = 0;
                        long highSize = 0;
                        // With exactly two tiers, each of the two variants fills its own tier in
                        // ascending order.
                        if(tierSizes.Count == targetlist.Count)
                        {
                            for(int i=0;i< targetlist.Count;i++)
                            {
                                if(targetlist[i].resolution == 1080)
                                {
                                    videoInfo = temp.GetDownloadVideoInfo("low");
                                }
                                else if (targetlist[i].resolution == 1440)
                                {
                                    videoInfo = temp.GetDownloadVideoInfo("mid");
                                }
                                else if (targetlist[i].resolution == 2160)
                                {
                                    videoInfo = temp.GetDownloadVideoInfo("high");
                                }
                                tierSizes[i] += videoInfo.size;
                            }
                        }
                        // With two variants, lowSize covers tiers 0 and 1 and highSize covers tier
                        // 2. These are added once after the loop, and only when there are 3
                        // tiers.
                        for (int i=0;i< targetlist.Count; i++)
                        {
                            if (targetlist[i].resolution == 1080)
                            {
                                videoInfo = temp.GetDownloadVideoInfo("low");
                                lowSize = videoInfo.size;
                            }
                            else if (targetlist[i].resolution == 1440)
                            {
                                videoInfo = temp.GetDownloadVideoInfo("mid");
                                // 1440 counts as the lower size when it is the first sorted entry
                                // and as the higher size when it is second. Example: 1440 and 2160
                                // with three tiers give tiers 0 and 1 the "mid" size and tier 2
                                // the "high" size.
                                if(i == 0)
                                {
                                    lowSize = videoInfo.size;
                                }
                                else if(i == 1)
                                {
                                    highSize = videoInfo.size;
                                }
                            }
                            else if (targetlist[i].resolution == 2160)
                            {
                                videoInfo = temp.GetDownloadVideoInfo("high");
                                highSize = videoInfo.size;
                            }
                        }
                        if (tierSizes.Count == 3)
                        {
                            tierSizes[0] += lowSize;
                            tierSizes[1] += lowSize;
                            tierSizes[2] += highSize;
                        }
                    }
				}
				if (videoInfo == null)
					continue;
			}
			else if (asset is CalneVik)
			{
				// Audio always uses the ogg variant, added to every tier; an asset without one is
				// skipped.
				CalneVik temp = (asset as CalneVik);
				AudioMediaInfo info = temp.GetMediaInfoOgg();
				if (info == null)
					continue;
				for (var i = 0; i < tierSizes.Count; i++)
				{
					tierSizes[i] += info.size;
				}
			}
			
		}
		for(var i = 0; i < tierSizes.Count; i++)
		{
			targetMap.Add(i,tierSizes[i]);
		}
		// With no photo or video asset there are zero tiers, audio-only experiences included, so
		// the map holds only the -1 → -1 entry.
		if (tierSizes.Count == 0)
		{
			targetMap.Add(-1,-1);
		}
		return targetMap;
	}
	
	public delegate void GetExperienceSizeMapCallback(Dictionary<int, long> targetdic);
	/// <summary>
	/// An empty safeId returns null without calling the callback. Otherwise the map is computed
	/// even after a failed request or an empty asset string, which are only logged, so the callback
	/// gets null whenever the asset string does not parse.
	/// </summary>
	public static SimpleHttpReq GetExperienceSizeMap(string safeId, GetExperienceSizeMapCallback callback)
	{
		if (string.IsNullOrEmpty(safeId))
		{
			return null;
		}
		Dictionary<int,long> targetMap = new Dictionary<int, long>();

		return GetExperience(safeId, delegate (SimpleHttpResult reqResult, string scriptString, string assetString, int reqId, string error) {
            if(reqResult != SimpleHttpResult.Success)
            {
				BelnoRex.LogWarning("Get experience resolution map unsuccess");
            }
			if (string.IsNullOrEmpty(assetString))
			{
				BelnoRex.LogWarning("assetstring is null");
			}
			targetMap = _GetExperienceSizeMap(assetString);
			callback(targetMap);
			return;
		});
	}
	
	public delegate void GetExperienceSizeCallback(bool success, int reqId, long size);
	/// <summary>
	/// Sums the "low" photo, the "low" video and the ogg audio of every asset, skipping assets that
	/// lack one, and returns false only when parsing fails. Example: a "low" photo of 3,000,000
	/// bytes and ogg audio of 500,000 bytes give a size of 3,500,000.
	/// </summary>
	public static bool GetExperienceSize(string assetString, out long size)
	{
		VeerAssetParser instAssetParser = new VeerAssetParser();
		JSONObject assetJson = null;

		if (!instAssetParser.InitByAssetString(assetString, out assetJson))
		{
			size = 0;
			return false;
		}

		size = 0;
		
		foreach (KeyValuePair<string, VeerAssetBase> element in instAssetParser.GetAssetDic())
		{
			VeerAssetBase asset = element.Value;
			
			if (asset is VeerAssetImmersivePhoto)
			{
				VeerAssetImmersivePhoto temp = (asset as VeerAssetImmersivePhoto);
				ImmersivePhotoAssetInfo info = temp.GetDefaultDownloadPhotoInfo("low");
				if (info == null)
					continue;
				size += info.size;
			}
			else if (asset is VeerAssetImmersiveVideo)
			{
				VeerAssetImmersiveVideo temp = (asset as VeerAssetImmersiveVideo);
				ImmersiveVideoAssetInfo info = temp.GetDownloadVideoInfo("low");
				if (info == null)
					continue;
				size += info.size;
			}
			else if (asset is CalneVik)
			{
				CalneVik temp = (asset as CalneVik);
				AudioMediaInfo info = temp.GetMediaInfoOgg();
				if (info == null)
					continue;
				size += info.size;
			}
		}

		return true;
	}
	
	/// <summary>
	/// An empty safeId calls back at once with false and reqId 0 and returns null, so no request is
	/// made. Any unsuccessful result, empty asset string or parse failure reports false with size
	/// 0.
	/// </summary>
	public static SimpleHttpReq GetExperienceSize(string safeId, GetExperienceSizeCallback callback)
	{
		if (string.IsNullOrEmpty(safeId))
		{
			callback(false, 0, 0);
			return null;
		}
		
		return GetExperience(safeId, delegate (SimpleHttpResult reqResult, string scriptString, string assetString, int reqId, string error) {

			if (reqResult != SimpleHttpResult.Success)
			{
				callback(false, reqId, 0);
				return;
			}

			if (string.IsNullOrEmpty(assetString))
			{
				callback(false,reqId , 0);
				return;
			}

			long size = 0;
			
			if (!GetExperienceSize(assetString, out size))
			{
				callback(false, reqId, 0);
				return;
			}

			callback(true,reqId,size);
			return;
		});
	}

	
	public static void AddGraphicRaycaster(GameObject targetObject)
	{
		// Raycaster setup is left entirely to ExperiencePlatformDifferent.
		ExperiencePlatformDifferent.AddGraphicRaycaster(targetObject);
	}
	

	/// <summary>
	/// Maps a normalized coordinate, with x and y from 0 to 1, to a point on a sphere of radius
	/// distance around the origin: x sweeps theta from 180° down to -180°, and y sweeps phi from
	/// -90° (below) to 90° (above). Example: (0.5, 0.5) gives theta 0 and phi 0, which is the point
	/// (570, 0, 0) at the default distance.
	/// </summary>
	public static Vector3 GetWorldPositionViaCoor2D(Vector2 inCoor, float distance = ExperienceUtils.EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE)
	{
		float theta = (1f - inCoor.x) * 360.0f - 180.0f;
		float phi = inCoor.y * 180.0f - 90.0f;
		
		// The horizontal direction is scaled by cos(phi) before y is set, so the vector stays unit
		// length until it is multiplied by distance.
		Vector3 result = new Vector3(Mathf.Cos(Mathf.Deg2Rad * (theta)), 0.0f, Mathf.Sin(Mathf.Deg2Rad * (theta)));
		result = result * (Mathf.Cos(phi * Mathf.Deg2Rad));
		result.y = Mathf.Sin(phi * Mathf.Deg2Rad);
		
		return result * distance;
	}


	/// <summary>
	/// Uses the same mapping with a 177.6 offset instead of 180, so every point is turned 2.4°
	/// further in theta; (0.5, 0.5) gives a theta of 2.4.
	/// </summary>
	public static Vector3 GetWorldPositionViaCoor2DWrong(Vector2 inCoor, float distance = ExperienceUtils.EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE)
	{
		float theta = (1f - inCoor.x) * 360.0f - 177.6f;
		float phi = inCoor.y * 180.0f - 90.0f;

		Vector3 result = new Vector3(Mathf.Cos(Mathf.Deg2Rad * (theta)), 0.0f, Mathf.Sin(Mathf.Deg2Rad * (theta)));
		result = result * (Mathf.Cos(phi * Mathf.Deg2Rad));
		result.y = Mathf.Sin(phi * Mathf.Deg2Rad);

		return result * distance;
	}

	/// <summary>
	/// 创建一个以RectTransform 为父节点的 空物体，同时 将其归位
	/// </summary>
	public static GameObject CreateEmptyRectObject(string name, RectTransform parent)
	{
		GameObject subObj = new GameObject(name);
		subObj.layer = GameObjectLayerUtils.GetLayerId(EGameObjectLayer.UI);
		subObj.transform.SetParent(parent);
		RectTransform rect = subObj.AddComponent<RectTransform>();

		// SetParent keeps the world position by default, so these resets clear any offset it
		// introduced and place the object at the parent's local origin.
		rect.localPosition = Vector3.zero;
		rect.localRotation = Quaternion.identity;
		rect.localScale = Vector3.one;
		rect.anchoredPosition = Vector2.zero;
		rect.sizeDelta = Vector2.zero;

		return subObj;
	}

	/// <summary>
	/// 将子节点绑定到父节点的上部
	/// </summary>
	///  bConsiderParentRotateBound:是否考虑到父节点调整了RectTransform中心点到中底部
	public static void BindRectToTop(RectTransform parentRect, RectTransform subRect, bool bConsiderParentRotateBound = true)
	{
		// Anchoring at the parent's top centre with a bottom-centre pivot makes the child's bottom
		// edge rest on the parent's top edge.
		subRect.gameObject.transform.SetParent(parentRect);
		subRect.localRotation = Quaternion.identity;
		subRect.localScale = Vector3.one;

		subRect.anchorMin = new Vector2(0.5f, 1.0f);
		subRect.anchorMax = new Vector2(0.5f, 1.0f);
		subRect.pivot = new Vector2(0.5f, 0f);

		if (!bConsiderParentRotateBound)
		{
			subRect.anchoredPosition = Vector2.zero;
		}
		else
		{
			// With the flag set, the parent's longer side stands in for its height, and the child
			// is raised by half of it times 0.614. Example: a 200×100 parent gives a trueHeight of
			// 200 and an offsetY of 61.4.
			float trueHeight = parentRect.sizeDelta.x > parentRect.sizeDelta.y ? parentRect.sizeDelta.x : parentRect.sizeDelta.y;
			float offsetY = trueHeight * 0.614f / 2.0f;

			subRect.anchoredPosition = new Vector2(0f, (offsetY));
		}

	}

	/// <summary>
	/// Mirrors BindRectToTop: a top-centre pivot at the parent's bottom centre makes the child hang
	/// below, and the flag is off by default here.
	/// </summary>
	public static void BindRectToBottom(RectTransform parentRect, RectTransform subRect, bool bConsiderParentRotateBound = false)
	{
		subRect.gameObject.transform.SetParent(parentRect);
		subRect.localRotation = Quaternion.identity;
		subRect.localScale = Vector3.one;
		subRect.anchorMin = new Vector2(0.5f, 0f);
		subRect.anchorMax = new Vector2(0.5f, 0f);
		subRect.pivot = new Vector2(0.5f, 1f);

		//bConsiderParentRotateBound 需要考虑父节点的中心点到中底部

		if (!bConsiderParentRotateBound)
		{
			subRect.anchoredPosition = Vector2.zero;
		}
		else
		{
			// The child is lowered by the longer side × 0.414 / 2; a 200×100 parent gives an
			// anchored y of -41.4.
			float trueHeight = parentRect.sizeDelta.x > parentRect.sizeDelta.y ? parentRect.sizeDelta.x : parentRect.sizeDelta.y;
			float offsetY = trueHeight * 0.414f / 2.0f;
			subRect.anchoredPosition = new Vector2(0f, -(offsetY));
		}
	}

	/// <summary>
	/// Logs text in 800-character chunks, each prefixed with its index from 0. Example: 1,700
	/// characters log as "0 : " with 800 characters, "1 : " with 800 and "2 : " with 100. An empty
	/// string logs nothing.
	/// </summary>
	public static void SplitDebugForAndroidStudio(string originalStr)
	{
		int curLength = originalStr.Length;
		string localLog = originalStr;
		int currentPage = 0;
		while (!string.IsNullOrEmpty(localLog))
		{
			string logStr = null;
			// curLength tracks the remaining length, so a remainder of exactly 800 is logged whole
			// in the else branch.
			if (curLength > 800)
			{
				curLength -= 800;
				logStr = localLog.Substring(0, 800);
				localLog = localLog.Substring(800);
			}
			else
			{
				logStr = localLog; 
				localLog = null;
			}
			BelnoRex.Log((currentPage++) + " : " + logStr);
		}
	}
		
    /// <summary>
    /// Uses the same request and failure handling as GetExperience against GET_ASSETS, but the
    /// whole parsed reply is re-serialized with ToString and handed over without picking out any
    /// field.
    /// </summary>
    public static SimpleHttpReq GetAssets(string assetid, GetAssetsCallback callback)
    {
        BaseApiInstance param = new BaseApiInstance();
        param.ApiId = HttpApiConst.GET_ASSETS.ApiId;
        param.ApiFormatList = new System.Collections.Generic.List<string>();
        param.ApiFormatList.Add(assetid);

        return HttpApiUtils.SendBaseApiRequest(param, delegate (SimpleHttpResult result, HTTPResponse res, int reqId)
        {
            if (result == SimpleHttpResult.Abort || result == SimpleHttpResult.FailedForNetwork)
            {
                callback(result, null, reqId,null);
                return;
            }

            JSONObject jsonObj = JSONObject.Create(res.DataAsText);
            if (jsonObj == null)
            {
                BelnoRex.LogWarning(res.DataAsText);
                callback(result, null, reqId, " GetAssetCallback success but failed to parse to json ...");
                return;
            }
            string resStr = jsonObj.ToString();
            callback(result, resStr, reqId, null);
            return;

        });
    }
}
