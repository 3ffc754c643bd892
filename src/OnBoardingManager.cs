/*
 * Tracks which onboarding hints are finished and shows or hides each hint's landscape or portrait
 * object. Progress lives in two files under the native data path: a JSON list of nine old flags in
 * onboard.sav, and an id-to-bool map in onboardnew.sav. LoadConfig reads the map and falls back to
 * the old file when the map file is missing. Items come in three inspector sets: gyroscope
 * devices, devices without one, and VR. Finishing an item saves the map and, once the applying set
 * is complete, destroys every hint object. LateUpdate re-lays out active items when the
 * orientation changes.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using DG.Tweening;
using System;
using VeerEnum;
using VeerYeast;



public class OnBoardingManager : MonoSingleton<OnBoardingManager>
{
	/// <summary>
	/// Gates LateUpdate. It is cleared once the hint objects are destroyed, which stops the
	/// orientation handling.
	/// </summary>
	public bool bEffective = false;

	// hasGyro
	public OnBoardingItem[] hasGyroItems;

	// noGyro
	public OnBoardingItem[] noGyroItems;

	// vr
	public OnBoardingItem[] vrItems;

	/// <summary>
	/// Chooses which item set LateUpdate re-lays out. It is separate from the NativeHasGyroscope
	/// query used by the completion checks.
	/// </summary>
	private bool hasGyro = false;
	private bool lastVREnabled = false;


	/// <summary>
	/// Old defines. DONT DELETE
	/// </summary>
	bool[] onBoardingProgress = new bool[9];
	string path = string.Empty;

	string pathnew = string.Empty;
	/// <summary>
	/// Maps item id to finished flag. A missing id counts as not finished.
	/// </summary>
	private Dictionary<string, bool> progress = new Dictionary<string, bool>();

	/// <summary>
	/// These flags are kept in memory only. The Enable and Disable methods below set them, and the
	/// getters expose them.
	/// </summary>
	private bool shouldAutoPlay = true;

	private bool canHide2DUI = true;
	private bool canShowVRUI = true;

	ScreenOrientation lastOrientation = (ScreenOrientation)10;

	/// <summary>
	/// When onboarding is needed, writes the in-memory flags to onboard.sav. Otherwise it marks all
	/// nine slots done, and if the file is absent it also runs CheckFinishedAndDestroy. IO errors
	/// are swallowed.
	/// </summary>
	void LoadOldConfig()
	{
		path = App.PlatformServiceSDK.NativeGetDataPath() + "/onboard.sav";

		bool bNeedOnboarding = App.PlatformServiceSDK.NativeIfNeedOnBoarding();

		try
		{
			if (bNeedOnboarding)
			{
				JSONObject data = JSONObject.Create();
				for (int i = 0; i < onBoardingProgress.Length; i++)
				{
					data.Add(onBoardingProgress[i]);
				}
				File.WriteAllText(path, data.ToString());
				data = null;
			}
			else
			{
				if (File.Exists(path))
				{
					for (int i = 0; i < onBoardingProgress.Length; i++)
					{
						onBoardingProgress[i] = true;
					}
				}
				else
				{
					for (int i = 0; i < onBoardingProgress.Length; i++)
					{
						onBoardingProgress[i] = true;
					}
					CheckFinishedAndDestroy();
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// When onboarding is needed, the map is cleared so every item counts as unfinished. Otherwise
	/// the map is read from onboardnew.sav, or the old file is loaded when that file doesn't exist;
	/// a read or parse error keeps the previous map.
	/// </summary>
	void LoadConfig()
	{
		pathnew = App.PlatformServiceSDK.NativeGetDataPath() + "/onboardnew.sav";
		bool bNeedOnboarding = App.PlatformServiceSDK.NativeIfNeedOnBoarding();

		if (!bNeedOnboarding)
		{
			if (File.Exists(pathnew))
			{
				try
				{
					string jsonData = File.ReadAllText(pathnew);
					this.progress = FastJson.Deserialize<Dictionary<string, bool>>(jsonData);
				}
				catch (Exception)
				{
				}
			}
			else
			{
				this.LoadOldConfig();
			}

		}
		else
		{
			this.progress.Clear();
		}
	}

	#region public functions

	public void DisableOnBoarding()
	{
	}

	public void ResetOnBoarding()
	{
	}

	public void InitOnBoardingManager()
	{
	}


	void Start()
	{
	}

	#endregion


	#region private functions

	bool IfItemFinished(string id)
	{
		if (!this.progress.ContainsKey(id))
		{
			return false;
		}
		else 
		{
			return this.progress[id];
		}
	}

	/// <summary>
	/// With a gyroscope, slots 1 through 8 must all be set and slot 0 is ignored; without one, only
	/// slots 0 and 6 matter. Example: all flags true except slot 0 gives true with a gyroscope and
	/// false without.
	/// </summary>
	bool OldCheckFinished()
	{
		if (App.PlatformServiceSDK.NativeHasGyroscope())
		{
			bool bRet = true;
			for (int i = 1; i < this.onBoardingProgress.Length; i++)
			{
				bRet = bRet && this.onBoardingProgress[i];
			}

			return bRet;
		}
		else 
		{
			if (onBoardingProgress[0] && onBoardingProgress[6])
			{
				return true;
			} 
		}
		return false;
	}

	public bool IsItemActive(string id) {
		return false;
	}

	/// <summary>
	/// Checks only the sets that apply to the device. An empty set counts as finished because bRet
	/// starts true.
	/// </summary>
	bool NewCheckFinished()
	{
		bool bRet = true;
		if (!App.PlatformServiceSDK.NativeHasGyroscope())
		{
			for (int i = 0; i < noGyroItems.Length; i++)
			{
				bRet = bRet && IfItemFinished(noGyroItems[i].id);
			}
		}
		else 
		{
			for (int i = 0; i < hasGyroItems.Length; i++)
			{
				bRet = bRet && IfItemFinished(hasGyroItems[i].id);
			}
			for (int i = 0; i < vrItems.Length; i++)
			{
				bRet = bRet && IfItemFinished(vrItems[i].id);
			}
		}

		return bRet;
	}

	void CheckFinishedAndDestroy()
	{
		// Completion under either scheme is enough. The hint objects of all three sets are
		// destroyed regardless of device.
		if (OldCheckFinished() || NewCheckFinished())
		{
			for (int i = 0; i < noGyroItems.Length; i++)
			{
				if (noGyroItems[i].landscapeItem != null)
					Destroy(noGyroItems[i].landscapeItem);
				if (noGyroItems[i].portraitItem != null)
					Destroy(noGyroItems[i].portraitItem);
			}
			for (int i = 0; i < hasGyroItems.Length; i++)
			{
				if (hasGyroItems[i].landscapeItem != null)
					Destroy(hasGyroItems[i].landscapeItem);
				if (hasGyroItems[i].portraitItem != null)
					Destroy(hasGyroItems[i].portraitItem);
			}
			for (int i = 0; i < vrItems.Length; i++)
			{
				if (vrItems[i].landscapeItem != null)
					Destroy(vrItems[i].landscapeItem);
				if (vrItems[i].portraitItem != null)
					Destroy(vrItems[i].portraitItem);
			}
			bEffective = false;
		}
	}

	#endregion

	public void ProcessEvent(string eventString, bool interaction = false)
	{
	}

	/// <summary>
	/// Skips finished items, and items whose showCondition, a comma-separated id list, isn't fully
	/// finished. For example, "a,b" shows only once both a and b are true. onShowed fires only when
	/// the target object was inactive, so repeated calls don't fire it again.
	/// </summary>
	private void ShowOnboardingItem(OnBoardingItem item)
	{
		if (item == null)
		{
			return;
		}
		if (this.IfItemFinished (item.id)) 
		{
			return;
		}
		bool bShouldShowItem = true;
		if (!string.IsNullOrEmpty (item.showCondition)) {
			string[] condList = item.showCondition.Split (new char[] {','});
			for (int i = 0; i < condList.Length; i++) 
			{
				bShouldShowItem = bShouldShowItem && IfItemFinished(condList[i]);
			}
		}
		if (!bShouldShowItem) {
			return;
		}



		// Set before the layout, so LateUpdate re-lays out this item on later rotations.
		item.active = true;
		// Controller orientation
		if (Screen.orientation == ScreenOrientation.LandscapeLeft 
			|| Screen.orientation == ScreenOrientation.Landscape
			|| Screen.orientation == ScreenOrientation.LandscapeRight
			)
		{
			if (item.portraitItem != null && item.portraitItem.activeSelf)
				item.portraitItem.SetActive(false);
			if (item.landscapeItem != null && !item.landscapeItem.activeSelf)
			{
				item.landscapeItem.SetActive(true);
				if (item.onShowed != null)
				{
					item.onShowed.Invoke();
				}
			}
		}
		else if (
			Screen.orientation == ScreenOrientation.Portrait 
			|| Screen.orientation == ScreenOrientation.PortraitUpsideDown
			|| Screen.orientation == ScreenOrientation.Unknown
			)
		{
			if (item.landscapeItem != null && item.landscapeItem.activeSelf)
				item.landscapeItem.SetActive(false);
			if (item.portraitItem != null && !item.portraitItem.activeSelf)
			{
				item.portraitItem.SetActive(true);
				if (item.onShowed != null)
				{
					item.onShowed.Invoke();
				}
			}
		}
		else 
		{
			// Otherwise, treat as portrait
			if (item.landscapeItem != null && item.landscapeItem.activeSelf)
				item.landscapeItem.SetActive(false);
			// Any other orientation value, such as auto-rotation, also gets the portrait layout.
			if (item.portraitItem != null && !item.portraitItem.activeSelf)
			{
				item.portraitItem.SetActive(true);
				if (item.onShowed != null)
				{
					item.onShowed.Invoke();
				}
			}
		}
	}

	/// <summary>
	/// Uses the same guard as showing, with finishCondition. On success it records the id as true,
	/// rewrites the whole map to onboardnew.sav, then checks whether all hints can be destroyed.
	/// </summary>
	private void FinishOnboardingItem(OnBoardingItem item)
	{
		if (item == null)
		{
			return;
		}
		if (this.IfItemFinished (item.id)) 
		{
			return;
		}

		bool bShouldFinishItem = true;
		if (!string.IsNullOrEmpty (item.finishCondition)) {
			string[] condList = item.finishCondition.Split (new char[] {','});
			for (int i = 0; i < condList.Length; i++) 
			{
				bShouldFinishItem = bShouldFinishItem && IfItemFinished(condList[i]);
			}
		}
		if (!bShouldFinishItem) {
			return;
		}

		// Unity's object truth test treats a destroyed object as absent too.
		if (item.portraitItem) 
		{
			item.portraitItem.SetActive (false);
		}
		if (item.landscapeItem) 
		{
			item.landscapeItem.SetActive (false);
		}
		if (item.onFinished != null) 
		{
			item.onFinished.Invoke();
		}
		item.active = false;

		progress[item.id] = true;
		File.WriteAllText(pathnew, FastJson.Serialize(progress));

		this.CheckFinishedAndDestroy ();
	}

	/// <summary>
	/// Hides the item without recording progress, so it can be shown again.
	/// </summary>
	private void HideOnboardingItem(OnBoardingItem item)
	{
		if (item == null)
		{
			return;
		}
		if (this.IfItemFinished (item.id)) 
		{
			return;
		}
		if (item.portraitItem) 
		{
			item.portraitItem.SetActive (false);
		}
		if (item.landscapeItem) 
		{
			item.landscapeItem.SetActive (false);
		}
		if (item.onHided != null) 
		{
			item.onHided.Invoke();
		}
		item.active = false;
	}

	/// <summary>
	/// Sets the given slots of the old array and skips indices outside 0 to 8. It saves once, and
	/// only if a flag changed. Example: SetCheckpoint(0, 6, 9) sets slots 0 and 6, skips 9 and
	/// writes once.
	/// </summary>
	void SetCheckpoint(params int[] index)
	{
		bool changed = false;
		for (int i = 0; i < index.Length; i++) 
		{
			if (index[i] < 0 || index[i] >= onBoardingProgress.Length) 
			{
				continue;
			}

			if (!onBoardingProgress [index [i]]) 
			{
				onBoardingProgress [index [i]] = true;
				changed = true;
			}
		}

		if (changed) 
		{
			JSONObject data = JSONObject.Create();
			for (int i = 0; i < onBoardingProgress.Length; i++) 
			{
				data.Add(onBoardingProgress[i]);
			}
			File.WriteAllText(path, data.ToString());
			data = null;
		}
	}


	#region public functions

	public bool GetShouldAutoPlay()
	{
		return shouldAutoPlay;
	}

	public bool CanHide2DUI()
	{
		return canHide2DUI;
	}

	public bool CanShowVRUI()
	{
		return canShowVRUI;
	}

	#endregion


	#region onboarding controls

	public void PauseVideo()
	{
		VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.Pause();
	}

	public void EnableCanHide2DUI()
	{
		canHide2DUI = true;
	}

	public void DisableCanHide2DUI()
	{
		canHide2DUI = false;
	}

	public void EnableShowVRUI()
	{
		canShowVRUI = true;
	}

	public void DisableShowVRUI()
	{
		canShowVRUI = false;
	}

	public void EnableAutoPlay()
	{
		shouldAutoPlay = true;
	}

	public void DisableAutoPlay()
	{
		shouldAutoPlay = false;
	}

	public void OnClickSendEvent(string ev)
	{
		ProcessEvent (ev);
	}
	#endregion

	void Update()
	{
	}

	/// <summary>
	/// On an orientation change, only landscape and portrait values are handled. Unknown and other
	/// values leave the objects as they were, unlike ShowOnboardingItem. VR items are not re-laid
	/// out here.
	/// </summary>
	void LateUpdate()
	{
		if (!bEffective)
			return;

		if (lastOrientation != Screen.orientation)
		{
			// 全部重新弄一遍active的onboarding
			if (!hasGyro)
			{
				for (int i = 0; i < noGyroItems.Length; ++i)
				{
					if (noGyroItems[i].active)
					{
						if (Screen.orientation == ScreenOrientation.LandscapeLeft
							|| Screen.orientation == ScreenOrientation.Landscape
							|| Screen.orientation == ScreenOrientation.LandscapeRight
							)
						{
							if (noGyroItems[i].landscapeItem)
								noGyroItems[i].landscapeItem.SetActive(true);
							if (noGyroItems[i].portraitItem)
								noGyroItems[i].portraitItem.SetActive(false);
						}
						else if (
							Screen.orientation == ScreenOrientation.Portrait
							|| Screen.orientation == ScreenOrientation.PortraitUpsideDown)
						{
							if (noGyroItems[i].landscapeItem)
								noGyroItems[i].landscapeItem.SetActive(false);
							if (noGyroItems[i].portraitItem)
								noGyroItems[i].portraitItem.SetActive(true);
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < hasGyroItems.Length; ++i)
				{
					if (hasGyroItems[i].active)
					{
						if (Screen.orientation == ScreenOrientation.LandscapeLeft
							|| Screen.orientation == ScreenOrientation.Landscape
							|| Screen.orientation == ScreenOrientation.LandscapeRight
							)
						{
							if (hasGyroItems[i].landscapeItem)
								hasGyroItems[i].landscapeItem.SetActive(true);
							if (hasGyroItems[i].portraitItem)
								hasGyroItems[i].portraitItem.SetActive(false);
						}
						else if (
							Screen.orientation == ScreenOrientation.Portrait
							|| Screen.orientation == ScreenOrientation.PortraitUpsideDown)
						{
							if (hasGyroItems[i].landscapeItem)
								hasGyroItems[i].landscapeItem.SetActive(false);
							if (hasGyroItems[i].portraitItem)
								hasGyroItems[i].portraitItem.SetActive(true);
						}
					}
				}
			}

			lastOrientation = Screen.orientation;
		}

		// Only records the VR mode flag; nothing else here reacts to it.
		if (lastVREnabled != GvrViewer.Instance.VRModeEnabled)
		{
			lastVREnabled = GvrViewer.Instance.VRModeEnabled;
		}
	}

	public void OnBoardingEvent(string evname)
	{
		VeerEvent ve = new VeerEvent(evname);
		App.PlatformServiceSDK.NativeVeeREvent(ve.event_name, ve.ToJson());
	}

	public void OnBtnGotoShop()
	{
		// Pauses first, and only for video content driven by a PlayerControllerVideo, so playback
		// stops before the shop opens.
		if (VeerYeast.Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Video
			&& VeerYeast.Singleton<PlayerManager>.Instance.CurrentCtrl is PlayerControllerVideo)
		{
			((PlayerControllerVideo)VeerYeast.Singleton<PlayerManager>.Instance.CurrentCtrl).Pause();
		}
		App.PlatformServiceSDK.NativeShowShop();
	}
}
