/*
 * Holds a scene-list HUD's open/closed state along with static data shared by every instance: the
 * two recorded page numbers, a list of hide-reason strings and the Instance accessor backed by
 * _Instance. The two button handlers route straight to SetStateListOpen and SetStateListClose.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExperienceSceneListHud : MonoBehaviour
{
	public enum SceneListHudState
	{
		Unknow = 0,
		ListClose = 1,
		ListOpen = 2,
	}

	/// <summary>
	/// These are static, so a recorded page persists across HUD objects; each starts at 1.
	/// </summary>
	public static int RecordedCurrentPageFor5List = 1;
	public static int RecordedCurrentPageFor3List = 1;

	private static ExperienceSceneListHud _Instance = null;
	private static List<string> _ExperienceSceneListHudHideReasonList = new List<string>();

	public Transform OpenListButtonRoot;
	public Transform ListAreaRoot;

	/// <summary>
	/// Unknow is the enum's zero value, so it is the field's state before any setter assigns it.
	/// </summary>
	private SceneListHudState CurrentState;
	private ContentInfo _CurrentListViewExperience;

	public static ExperienceSceneListHud Instance
	{
		get
		{
			return _Instance;
		}
	}

	private static ExperienceSceneListHud CheckOpenOrRefresh()
	{
		return null;
	}

	private static ExperienceSceneListHud CheckClose(bool bWithTween = true)
	{
		return null;
	}

	public static void AddExperienceSceneListHudHideReason(string reason)
	{
	}

	public static void RemoveExperienceSceneListHudHideReason(string reason)
	{
	}

	private void Express()
	{
	}

	public static bool CheckSetStateListClose()
	{
		return false;
	}

	private void SetStateListClose()
	{
	}

	private void SetStateListOpen()
	{
	}

	private void RefreshCurrentPage()
	{
	}

	private void HandleOnLoadSceneBeginMessage()
	{
	}

	private void StaBtn_OpenSceneList()
	{
		SetStateListOpen();
	}

	private void StaBtn_CloseSceneList()
	{
		SetStateListClose();
	}
}
