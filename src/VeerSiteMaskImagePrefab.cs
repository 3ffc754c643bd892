/*
 * Forwards pointer clicks on this UI object to ClickEvent, and sizes the mask by scaling
 * ScaleRoot, where 100 units of size equal a scale of 1.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VeerSiteMaskImagePrefab : MonoBehaviour, IPointerClickHandler
{
	public RectTransform ScaleRoot;
	public Image Shadow;
	public Image Mask;
	public Image Border;
	public Image MaskedImage;
	public UnityAction ClickEvent;

	public void OnPointerClick(PointerEventData eventData)
	{
		ClickEvent.Invoke();
	}

	public void SetMaskSize(Vector2 size)
	{
		// Example: a size of (200, 50) gives a scale of (2, 0.5, 1).
		ScaleRoot.localScale = new Vector3(size.x / 100f, size.y / 100f, 1f);
	}
}
