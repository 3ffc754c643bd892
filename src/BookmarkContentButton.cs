/*
 * Toggles the bookmark on the player's current content and shows one of two images for the state.
 * Clicks need a login, or a login popup opens, and Express loads the state from the current
 * content.
 */
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;

public class BookmarkContentButton : MonoBehaviour 
{
	[ObjectBinder("bind_bookmark_image")]
	public Image BookmarkImage;
	[ObjectBinder("bind_unbookmark_image")]
	public Image UnbookmarkImage;

	[ObjectBinder("bind_login_for_bookmark_popup")]
	public GameObject LoginRoot; 

	private bool _bBookmarked = false;
	public bool bBookmarked
	{
		get 
		{
			return _bBookmarked;
		}
		set
		{
			// Every set updates both images, so exactly one of the two is visible.
			_bBookmarked = value;
			this.BookmarkImage.gameObject.SetActive(value);
			this.UnbookmarkImage.gameObject.SetActive(!value);
		}
	}

	public void Express()
	{
		ContentInfo contentInfo = VeerYeast.Singleton<PlayerManager>.Instance.CurrentContentInfo;
		if (contentInfo != null)
		{	
			bBookmarked = contentInfo.bHaveIBookmarked;
		}
	}

	public void OnBookmarkClicked()
	{
		if (!App.PlatformServiceSDK.NativeIfLoggedIn())
		{
			LoginRoot.GetComponent<BasicPopupPanel> ().Open ();
			return;
		}
		bool bRet =  ContentBasicAnctionUtils.BookmarkContent (!bBookmarked);
		if (!bRet) 
		{
			return;
		}
		// Reads the flag back from the content info instead of using the requested value, so the
		// images match what the bookmark call stored.
		bBookmarked = VeerYeast.Singleton<PlayerManager>.Instance.CurrentContentInfo.bHaveIBookmarked;
	}

	void OnDisable()
	{
		LoginRoot.SetActive (false);
	}

}
