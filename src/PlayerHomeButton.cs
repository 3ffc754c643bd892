/*
 * Provides a click handler whose body takes no action.
 */
using UnityEngine;
using ZendeBex;

public class PlayerHomeButton : MonoBehaviour
{
	public void OnClick()
	{
	}
}
