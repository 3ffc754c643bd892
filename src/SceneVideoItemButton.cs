/*
 * Holds a url string; its OnClick handler performs no action.
 */
using UnityEngine;

public class SceneVideoItemButton : MonoBehaviour
{
    public string url;

    public void OnClick()
    {
    }
}
