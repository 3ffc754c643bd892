/*
 * Fills one scroller row with thumbnails, one per RawImage slot, downloading each over HTTP and
 * fading it in when it arrives. Init stores the row's image infos, destroys old textures and sends
 * a request for each non-null entry. Each response finds its slot again by matching its URL
 * against the stored infos, so a recycled cell places late results by its current infos.
 * PlayImageClick hands the chosen image to the player.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using UnityEngine.UI;
using BestHTTP;
using VeerYeast;
using DG.Tweening;

/// <summary>
/// ScenePhotoListEnhanced CELL视图 包含三个images（三列）
/// </summary>
public class ScenePhotoItem2DEnhanced : EnhancedScrollerCellView
{
	public RawImage[] images;

	private ScenePhotoListEnhanced list;
	private List<ImageInfo> imageInfos = new List<ImageInfo>();

	public void Init(ImageInfo[] infos)
	{
		if(infos == null)
		{
			return;
		}

		list = GetComponentInParent<ScenePhotoListEnhanced>();

		imageInfos.Clear();
		imageInfos.AddRange(infos);
		
		for (int idx = 0; idx < infos.Length; idx++)
		{
			if(idx < images.Length)
			{
				if (images[idx].texture != null)
				{
					Destroy(images[idx].texture);
				}
				images[idx].texture = null;
				// Slots start as transparent black, and the download callback tweens them to white
				// over 0.2 seconds once a texture is set.
				images[idx].color = ColorUtils.BlackTransparent;
				
				// Null entries pad the last row when the list length is not a multiple of the row
				// size, so their slots are hidden.
				if(infos[idx] == null)
				{
					images[idx].gameObject.SetActive(false);
				}
				else
				{
					images[idx].gameObject.SetActive(true);
					string thumbUrl = infos[idx].thumbnail["url_normal_small"];
					
					if (!System.Uri.IsWellFormedUriString(thumbUrl, System.UriKind.Absolute))
					{
						return;
					}
					
					HTTPRequest request = new HTTPRequest(new System.Uri(thumbUrl), false, false, (req, res) =>
                    {
						if (req.State != HTTPRequestStates.Finished)
						{
							req.Dispose();
							return;
						}

						if (res.StatusCode == 200 || res.StatusCode == 304)
						{
							// The slot is looked up by URL instead of reusing idx. If the cell was
							// re-initialised with other images, the lookup gives -1 and the
							// texture is not shown.
							int index = GetImageInfoIndexByThumbnailUrl(req.Uri.OriginalString);
							if(index > -1 && index < images.Length)
							{
								// The texture is destroyed before it is replaced, so the slot does
								// not keep its previous download alive.
								if (images[index].texture != null)
								{
									Destroy(images[index].texture);
								}
								images[index].texture = res.DataAsTexture2D;
								images[index].DOColor(Color.white, 0.2f);
							}
						}
						req.Dispose();
						res.Dispose();
					});
					
					request.Send();
					
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// Returns the first entry whose small-thumbnail URL matches. If two entries in a row share a
	/// URL, both responses land in the earlier slot.
	/// </summary>
	private int GetImageInfoIndexByThumbnailUrl(string thumburl)
	{
		for (int i = 0; i < this.imageInfos.Count; i++)
		{
			if (imageInfos[i] != null && imageInfos[i].thumbnail["url_normal_small"] == thumburl)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	public void PlayImageClick(int index)
	{
		// The index must fall inside the stored infos. Recommended lists also notify the platform
		// service before playback starts.
		if(index >= 0 && index < imageInfos.Count)
		{
		    if(list != null &&list.isRecommend)
                App.PlatformServiceSDK.NativeOnPlayRecommendPhoto(imageInfos[index].uid);
            
			PlayerManager.Instance.PlayContent(DummyContentConvertor.DummyConvertToContentInfo(imageInfos[index], true));
		}
	}
}
