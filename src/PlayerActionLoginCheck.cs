/*
 * On click, runs the configured action when the user is logged in and otherwise opens the login
 * panel.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerActionLoginCheck : MonoBehaviour 
{ 
	public BasicPopupPanel loginPanel;
	public UnityEvent action;

	public void OnClick()
	{
		if (App.PlatformServiceSDK.NativeIfLoggedIn())
		{
			action.Invoke();
		}
		else
		{
			loginPanel.Open();
		}
	}
}
