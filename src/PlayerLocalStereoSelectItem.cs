/*
 * Drives one entry of the stereo dropdown, bound to one EStereoType set on the component. A click
 * applies and saves that stereo type through the parent media-setting component, then hands this
 * entry to the parent selection for highlighting and closing. Select and Deselect recolor the
 * label and the optional icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLocalStereoSelectItem : MonoBehaviour
{
    private PlayerLocalStereoSelection2D selection;  //选择的自己对象

    public Text text;
    public Image icon;
    private Button button;
    public EStereoType stereoSetting;

    private PlayerLocalVRMediaSetting mediaSetting;

    void Start()
    {
        // Takes the first ancestor selection, searching inactive ones too, since the list may be
        // hidden.
        selection = GetComponentsInParent<PlayerLocalStereoSelection2D>(true)[0];
        mediaSetting = GetComponentInParent<PlayerLocalVRMediaSetting>();

        button = GetComponent<Button>();

        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnClick);
    }

    void Check()
    {
        // Start runs again when the text or selection reference is missing, re-fetching references
        // and re-binding the click listener.
        if (text == null || selection == null)
        {
            Start();
        }
    }

    public void OnClick()
    {
        Check();
        // Without a parent media setting, nothing is applied or saved, but the selection still
        // updates.
        if (mediaSetting != null)
        {
            mediaSetting.UpdateStereoSetting(stereoSetting);
            Debug.Log(stereoSetting);
            mediaSetting.SaveMediaSetting();
        }

        selection.OnStereoSettingSelected(this);
    }

    public void Select()
    {
        Check();
        // The icon is optional; the label color always changes.
        if (icon)
        {
            icon.color = selection.selectionTextColor;
        }

        text.color = selection.selectionTextColor;
    }

    public void Deselect()
    {
        Check();
        if (icon)
        {
            icon.color = Color.white;
        }
        
        text.color = Color.white;
    }
}
