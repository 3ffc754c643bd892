/*
 * Returns from the player to the native interface when clicked.
 */
using UnityEngine;

public class PlayerBackButton : MonoBehaviour
{
	public void OnClick()
	{
		VeerYeast.MonoSingleton<App>.Instance.BackToNativeUI();
	}
}
