/*
 * Drives one resolution button. Init labels and enables it with a list index, Disable greys it out
 * and stops raycasts, and a click asks the video controller to switch to the stored index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent (typeof (Button))]
public class PlayerResSelectItem : MonoBehaviour
{

	public Button button;
	public Text text;
    public Image image;
	PlayerResSelect resSelect;
	ColorBlock cb;

	Color tempColor;

	bool fSelected;

	int resIdx = -1;

	public bool selected
	{
		get
		{
			return fSelected;
		}
		set
		{
			if (button != null)
			{
				// ColorBlock is a struct, so the copy is edited and then assigned back; a selected
				// item keeps its highlight color as its normal color.
				cb = button.colors;
				if (value)
				{
					cb.normalColor = cb.highlightedColor;
				}
				else
				{
					cb.normalColor = Color.white;
				}
				button.colors = cb;
			}

			fSelected = value;
		}
	}

	void Awake()
	{
		if (resSelect == null)
		{
			resSelect = GetComponentInParent<PlayerResSelect>();
		}

		if (button == null)  
		{  
			button = GetComponent<Button> ();  
		}

		if (text == null)
		{
			text = GetComponentInChildren<Text>(true);
		}

		if (image == null)
		{
			image = GetComponent<Image>();
		}
	}

	public void Init(string resName, int resIndex)
	{
		// Init and Disable call Awake to fill in any missing references, since they may run before
		// Unity has awakened the object.
		Awake();

		button.interactable = true;
        image.raycastTarget = true;
        resIdx = resIndex;
        text.text = resName;
	}

    public void Disable()
    {
        Awake();

        selected = false;
        button.interactable = false;
        image.raycastTarget = false;
    }

    public void OnClick()
    {
        VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.ChangeResolution(resIdx);
    }

    public void SetAvailable(bool available)
    {
        this.gameObject.SetActive(available);
    }

}
