/*
 * Runs a pop-up menu for choosing a video resolution, for both normal player video and video pano
 * experiences. Init fills the child items from a resolution list and hides entries above the
 * allowed maximum. Selecting an item or re-enabling the panel updates the highlight and label
 * through ChangeResolutionSelect. Open positions the panel and toggles it, while a mouse press
 * outside the panel closes it; bIsOpened, which is set by DoOpen and cleared on disable, decides
 * both.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
using ZendeBex;


public class PlayerResolutionSelection2D : MonoBehaviour
{
	public Text CurrentResolutionText;
	public RectTransform PanelRoot;
	private PlayerResolutionSelectItem[] _ResolutionSelectItems;
	private CanvasGroup _CanvasGroup;
	private UIRootPanel _PlayerUI;

	public Color SelectionTextColor { get { return ColorStyleRegister.BLUE_500.Color; } }

	public bool bIsOpened { get; private set; }

	private void Update()
	{
		// A left mouse press closes the panel unless the selected UI object sits inside it; with
		// nothing selected, it closes as well. Close does nothing while the panel is not open.
		if (Input.GetMouseButtonDown(0))
		{
			if(EventSystem.current.currentSelectedGameObject != null)
			{
				if (!EventSystem.current.currentSelectedGameObject.transform.IsChildOf(transform))
				{
					Close();
				}
			}
			else
			{
				Close();
			}
		}
	}

	public void Init(List<VideoUrl> resolutionList, int highestResolution)
	{
		// Items are collected once, inactive ones included, and are reused by later Init calls.
		if (_ResolutionSelectItems == null)
		{
			_ResolutionSelectItems = GetComponentsInChildren<PlayerResolutionSelectItem>(true);
		}

		int resolutionItemCounter = 0;

		for (int i = 0; i < this._ResolutionSelectItems.Length; ++i)
		{
			_ResolutionSelectItems[i].gameObject.SetActive(false);
		}

		if (resolutionList == null)
			return;

		// The item slot always equals the list index, and entries past the last item are skipped.
		// For example, resolutions 720, 1080 and 2160 with a highest of 1080 show items 0 and 1 as
		// 720p and 1080p when the names are empty, and hide item 2.
		for (int i = 0; i < resolutionList.Count; ++i)
		{
			if (i >= this._ResolutionSelectItems.Length)
				continue;

			if (resolutionList[i].resolution > highestResolution)
			{
				_ResolutionSelectItems[resolutionItemCounter].gameObject.SetActive(false);
			}
			else
			{
				_ResolutionSelectItems[resolutionItemCounter].gameObject.SetActive(true);
				var resDisplayName = resolutionList[i].name;

				if (string.IsNullOrEmpty(resDisplayName))
				{
					resDisplayName = resolutionList[i].resolution.ToString()+"p";
				}

				_ResolutionSelectItems[resolutionItemCounter].Init(resDisplayName, i);					
			}
			resolutionItemCounter++;
		}
	}

	public void Init(List<ImmersiveVideoAssetInfo> infoList, int highestResolution)
	{
		if (_ResolutionSelectItems == null)
		{
			_ResolutionSelectItems = GetComponentsInChildren<PlayerResolutionSelectItem>(true);
		}

		int resolutionItemCounter = 0;

		for (int i = 0; i < this._ResolutionSelectItems.Length; ++i)
		{
			_ResolutionSelectItems[i].gameObject.SetActive(false);
		}

		if (infoList == null)
			return;

		// Labels and stored indices come from the current pano's URL list sorted by ascending
		// resolution; infoList only sets how many entries are processed.
		var sortedInfoList = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetCurrentVideoPanoInfo().VideoUrlInfoList.OrderBy(x => x.resolution).ToList();

		for (int i = 0; i < infoList.Count; ++i)
		{
			if (i >= this._ResolutionSelectItems.Length)
				continue;

			if (sortedInfoList[i].resolution > highestResolution)
			{
				_ResolutionSelectItems[resolutionItemCounter].gameObject.SetActive(false);
			}
			else
			{
				_ResolutionSelectItems[resolutionItemCounter].gameObject.SetActive(true);
				var resDisplayName = sortedInfoList[i].resolution.ToString() + "p";
				_ResolutionSelectItems[resolutionItemCounter].Init(resDisplayName, i);
			}
			resolutionItemCounter++;
		}
	}

	private void OnEnable()
	{
		// Reads the index from the experience controller during a video pano experience and from
		// the player's video controller otherwise; an index of -2 hides the whole panel.
		int resIndex = ((!VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.IsVideoPanoExperience()) ? VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.CurrentResolutionIndex : PlayerControllerExperience.Instance.CurrentResolutionIndex);
		if (resIndex == -2)
		{
			this.gameObject.SetActive(false);
			return;
		}
		ChangeResolutionSelect(resIndex);
		bIsOpened = false;
		if (_CanvasGroup == null)
		{
			_CanvasGroup = GetComponent<CanvasGroup>();
		}
		_CanvasGroup.alpha = 0f;
	}

	private void OnDisable()
	{
		bIsOpened = false;
	}

	public void OnResolutionSelected(int res)
	{
		ChangeResolutionSelect(res);
	}

	private void ChangeResolutionSelect(int res)
	{
		if (_ResolutionSelectItems == null)
			return;
		
		for (int i = 0; i < this._ResolutionSelectItems.Length; ++i)
		{
			_ResolutionSelectItems[i].Deselect();
			// Every item is cleared, then any item whose stored index matches is highlighted, so
			// an unmatched index leaves none highlighted.
			if(_ResolutionSelectItems[i].resIndex == res)
				_ResolutionSelectItems[i].Select();
		}

		string selectedResName;

		if (!VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.IsVideoPanoExperience())
		{
			selectedResName = VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.GetResolutionList()[res]
				.name_short;

			if (string.IsNullOrEmpty(selectedResName))
			{
				selectedResName = VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.GetResolutionList()[res]
					.resolution.ToString() + "p";
			}
		}
		else
		{
			// In a pano experience, the label shows the resolution of the "low" play video info,
			// whatever index was chosen.
			selectedResName = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetCurrentVideoPanoInfo().GetPlayVideoInfo("low").resolution.ToString() + "p";
		}

		CurrentResolutionText.text = selectedResName;

		// Choosing a resolution also clears the root panel's pop-up flag.
		if (_PlayerUI != null)
		{
			_PlayerUI.bHasPopupPanel = false;
		}
	}

	public int GetItemIndex(PlayerResolutionSelectItem item)
	{
		for (int i = 0; i < this._ResolutionSelectItems.Length; ++i)
		{
			if (this._ResolutionSelectItems[i] == item)
				return i;
		}

		return -1;
	}

	public void Open(RectTransform rectTrans)
	{
		if(rectTrans != null)
		{
			// Moves the panel to the given rect's anchored position minus its size: anchored (400,
			// 100) with size (120, 40) gives (280, 60).
			PanelRoot.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x - rectTrans.sizeDelta.x, rectTrans.anchoredPosition.y-rectTrans.sizeDelta.y);
		}

		// Open toggles the panel: an open, visible panel closes, and any other state activates it
		// and fades it in.
		if (gameObject.activeInHierarchy && bIsOpened)
		{
			Close();
		}
		else
		{
			gameObject.SetActive(true);
			StartCoroutine(DoOpen());
		}
	}

	IEnumerator DoOpen(){

		// Waits until the end of the frame; until then bIsOpened is still false, so Close calls
		// return early.
		yield return new WaitForEndOfFrame();
		_CanvasGroup = GetComponent<CanvasGroup>();

		_CanvasGroup.DOFade(1f, 0.2f).OnComplete(()=>
			{
				_CanvasGroup.blocksRaycasts = true;
			});
		
		if(_PlayerUI == null)
			_PlayerUI = GetComponentInParent<UIRootPanel>();
		
		if(_PlayerUI != null)
			_PlayerUI.bHasPopupPanel = true;
		
		bIsOpened = true;
	}
	
	public void Close()
	{
		if (!bIsOpened)
			return;

		// Deactivation happens when the fade ends, and OnDisable then resets bIsOpened.
		_CanvasGroup.DOFade(0f, 0.2f).OnComplete(()=>
			{
				gameObject.SetActive(false);
			});
		
		if (_PlayerUI != null)
		{
			_PlayerUI.bHasPopupPanel = false;
		}
	}

	internal void RefreshSelectedResolutionText()
	{
		var resIndex = VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.CurrentResolutionIndex;

		// Indices outside the resolution list, negative ones included, show Auto.
		if (resIndex >= 0 && resIndex < VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.GetResolutionList().Count)
		{
			var resDisplayName = VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.GetResolutionList()[resIndex]
				.name_short;
			if (string.IsNullOrEmpty(resDisplayName))
			{
				resDisplayName = VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.GetResolutionList()[resIndex]
					.resolution.ToString() + "p";
			}
			CurrentResolutionText.text = resDisplayName;
		}
		else
		{
			CurrentResolutionText.text = "Auto";
		}
	}

	/// <summary>
	/// Changes the text of the button into "Auto" in 360 Image Panos Mode
	/// </summary>
	internal void RefreshSelectedResolutionText(bool experience)
	{
		var textColor =
			VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.IsVideoPanoExperience()
				? ColorStyleRegister.WHITE
				: ColorStyleRegister.WHITE3;

		CurrentResolutionText.color = textColor.Color;

		// Outside a video pano experience the label is always Auto. Inside one, it changes only
		// when experience is true, showing the "low" video's resolution while the experience index
		// is within the URL list.
		if (!VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.IsVideoPanoExperience())
		{
			CurrentResolutionText.text = "Auto";
			return;
		}

		if (experience)
		{
			var resIndex = PlayerControllerExperience.Instance.CurrentResolutionIndex;

			if (resIndex >= 0 && resIndex < VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetCurrentVideoPanoInfo().VideoUrlInfoList.Count)
			{
				var resDisplayName = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetCurrentVideoPanoInfo().GetPlayVideoInfo("low").resolution.ToString() + "p";
				CurrentResolutionText.text = resDisplayName;
			}
			else
			{
				CurrentResolutionText.text = "Auto";
			}
		}
	}

	/// <summary>
	/// Call this function when the video play ends. Resetting the resolution selection button. Video Pano Experience Only.
	/// </summary>
	internal void RefreshSelectedResolutionTextAsVideoEnd(bool experience)
	{
		// Closes an open panel first; after that only the text color changes and the label keeps
		// its text.
		if (this.gameObject.activeInHierarchy && bIsOpened)
		{
			Close();
		}

		var textColor = ColorStyleRegister.WHITE3;

		CurrentResolutionText.color = textColor.Color;
	}
}
