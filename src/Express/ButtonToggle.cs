using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that stays on once clicked, one of a ButtonToggleGroup: turning it on turns the other
/// toggles of its group off. onObject shows while it is on.
/// </summary>
[RequireComponent(typeof(Button))]
public class ButtonToggle : MonoBehaviour
{
    public ButtonToggleGroup group;
    public GameObject onObject;

    private bool _bIsOn;

    public bool isOn
    {
        get { return _bIsOn; }
        set
        {
            if (_bIsOn == value)
            {
                return;
            }
            _bIsOn = value;
            if (onObject != null)
            {
                onObject.SetActive(value);
            }
            if (group != null)
            {
                group.OnToggleChanged(this);
            }
        }
    }

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => { isOn = true; });
    }
}
