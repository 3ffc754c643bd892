/*
 * Turns an Image into a two-state toggle: each pointer press while the component is enabled swaps
 * its sprite between onSprite and offSprite, and isOn reads the state back by comparing the
 * current sprite with onSprite. Toggling and Reset both then send a pointer-exit event to handlers
 * on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class SpriteToggle : MonoBehaviour, IPointerDownHandler
{

    public Sprite onSprite, offSprite;
    private Image image;

    public bool isOn
    {
        get
        {
            // Fetching the Image here lets isOn work even when it is read before Awake.
            if (image == null) { image = GetComponent<Image>(); }
            return image.sprite == onSprite;
        }
    }

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (enabled)
        {
            image.sprite = image.sprite == onSprite ? offSprite : onSprite;
            ExecuteEvents.Execute<IPointerExitHandler>(this.gameObject, new PointerEventData(EventSystem.current), (x, y) => x.OnPointerExit((PointerEventData)y));
        }
    }

    public void Reset()
    {
        // Reset sets the on state even when the component is disabled.
        image.sprite = onSprite;
        ExecuteEvents.Execute<IPointerExitHandler>(this.gameObject, new PointerEventData(EventSystem.current), (x, y) => x.OnPointerExit((PointerEventData)y));
    }
}
