/*
 * Shows and toggles the like state of the player's current content. Express and OnLikeClicked both
 * take that state from the current content info and write it through bLiked, whose setter keeps
 * exactly one of the two images visible.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LikeContentButton : MonoBehaviour
{
	[ObjectBinder("bind_liked_image", false)]
	public Image LikedImage;

	private TweenScale _LikedTween;

	[ObjectBinder("bind_unliked_image", false)]
	public Image UnlikedImage;

	[ObjectBinder("bind_login_for_like_popup", false)]
	public GameObject LoginRoot;


	public TweenScale LikedTween
	{
		get
		{
			if(_LikedTween == null)
			{
				_LikedTween = LikedImage.gameObject.GetComponent<TweenScale>();
			}
			return _LikedTween;
		}
	}

	private bool _bLiked;
	public bool bLiked
	{
		get { return _bLiked; }
		set
		{
			_bLiked = value;
			LikedImage.gameObject.SetActive(value);
			UnlikedImage.gameObject.SetActive(!value);
		}
	}

	public void Express()
	{
		ContentInfo info = VeerYeast.Singleton<PlayerManager>.Instance.CurrentContentInfo;
		if (info != null)
		{
			this.bLiked = info.bHaveILiked;
		}
	}


	public void OnLikeClicked()
	{
		if (!App.PlatformServiceSDK.NativeIfLoggedIn())
		{
			LoginRoot.GetComponent<BasicPopupPanel>().Open();
			return;
		}

		// Requests the opposite of the shown state; if the request fails, the button stays as it
		// was.
		var bSuccess = ContentBasicAnctionUtils.LikeContent(!bLiked);
		if (!bSuccess)
			return;

		// Rereads the state from the content info rather than flipping the local flag.
		bLiked = VeerYeast.Singleton<PlayerManager>.Instance.CurrentContentInfo.bHaveILiked;

		if (bLiked)
		{
			LikedTween.ResetToBeginning();
			LikedTween.PlayForward();
		}
	}

	void OnDisable() 
	{
		LoginRoot.SetActive(false);
	}
}
