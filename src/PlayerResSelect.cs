using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#if !UNITY_EDITOR
using System;
#endif

public class PlayerResSelect : MonoBehaviour 
{

	public PlayerResSelectItem[] items;
	public Button resButton;
	public Text resText;

	List<VideoUrl> resList;

	public bool opened;

	float t;

	public void Init()
	{
		resList = VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.GetResolutionList();

		int currentRes = VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.CurrentResolutionIndex;

		resButton.interactable = true;

		if (currentRes == -2)
		{
			resButton.interactable = false;
			resText.text = LocalizationModule.GetLocalizedString("lt_downloaded_content", "UNKNOW");
			return;
		}

		if(resList != null)
		{
			for(int i=0; i<items.Length; ++i)
			{
				if(i >= resList.Count)
				{
					items[i].Disable();
                }
                else
                {
                    var resDisplayName = resList[i].name;
                    if (string.IsNullOrEmpty(resDisplayName))
                    {
                        resDisplayName = resList[i].resolution.ToString() + "p";
                    }

                    if (resList[i].name != "local" && resList[i].resolution > 0)
                    {
                        if (resList[i].resolution > App.PlatformServiceSDK.NativeGetHighestResolution())
                        {
                            items[i].Disable();                            
                        }
                        else
                        {
                            items[i].Init(resDisplayName, i);

                            if (currentRes == i)
                            {
                                items[i].selected = true;
                                resText.text = resDisplayName;
                                
                            }
                            else
                            {
                                items[i].selected = false;
                            }
                        }
                    }
                }
			}
		}
	}

	public void RefreshResolutionSelect()
	{
		int currentIndex = VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.CurrentResolutionIndex;

        if (currentIndex == -2)
            return;

        var resDisplayName = resList[currentIndex].name;
        if (string.IsNullOrEmpty(resDisplayName))
        {
            resDisplayName = resList[currentIndex].resolution.ToString() + "p";
        }

        resText.text = resDisplayName;

		for(int i=0; i<items.Length; ++i)
		{
			if(i == currentIndex)
			{
				items[i].selected = true;
			}
			else
			{
				items[i].selected = false;
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{

	}

	void OnPanelGazeEnter()
	{
		this.enabled = false;
		t = 0;
	}

	void OnPanelGazeExit()
	{
	}

	public void ResolutionButtonClick()
	{
	}

	public int GetItemIndex(PlayerResSelectItem item)
	{
		for (int i = 0; i < this.items.Length; ++i)
		{
			if (this.items[i] == item)
				return i;
		}

		return -1;
	}

	void TweenCGFinished()
	{
	}
}
