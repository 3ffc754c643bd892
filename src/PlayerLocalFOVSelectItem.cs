/*
 * Drives one entry of the FOV dropdown list. An entry holds its own copy of a FOV, or null to mark
 * the custom-FOV entry. A click on a FOV entry applies and saves it through the parent
 * media-setting component, then reports it to the parent selection for highlighting. A click on
 * the null entry asks the selection to open the custom panel and to close.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerLocalFOVSelectItem : MonoBehaviour
{
    private PlayerLocalFOVSelection2D _Selection; //选择的自己对象

    public Text text;
    public VideoFOVSetting FOVSetting = new VideoFOVSetting();
    private Button _Button;

    private PlayerLocalVRMediaSetting _LocalContentSetting;

    void Start()
    {
        text = GetComponentInChildren<Text>(true);
        // Takes the first ancestor selection, searching inactive ones too, because the list may be
        // hidden when its items are looked up.
        _Selection = GetComponentsInParent<PlayerLocalFOVSelection2D>(true)[0];
        _LocalContentSetting = GetComponentInParent<PlayerLocalVRMediaSetting>();
        _Button = GetComponent<Button>();

        _Button.onClick.RemoveAllListeners();
        _Button.onClick.AddListener(OnClick);
    }

    public void Init(string displayName, VideoFOVSetting fov)
    {
        gameObject.SetActive(true);

        // Values are copied, not the reference, so the entry keeps its FOV even if the caller's
        // object changes later.
        if (fov != null)
        {
            if (FOVSetting == null)
            {
                FOVSetting = new VideoFOVSetting();
            }
            FOVSetting.Horizontal = fov.Horizontal;
            FOVSetting.Vertical = fov.Vertical;
        }
        else
        {
            // Null makes this the custom entry; OnClick branches on it.
            FOVSetting = null;
        }       

        // Init can run on an inactive item before Unity calls Start, so references are fetched on
        // demand here.
        Check();
        text.text = displayName;
    }

    void Check()
    {
        // Start runs again whenever the text or selection reference is missing, re-fetching
        // references and re-binding the click listener.
        if (text == null || _Selection == null)
        {
            Start();
        }
    }

    public void OnClick()
    {
        Check();
        if (FOVSetting != null)
        {
            _LocalContentSetting.UpdateFOVSetting(FOVSetting);
            _LocalContentSetting.SaveMediaSetting();

            // The label text is passed so the selection's header shows the same wording as the
            // entry.
            _Selection.OnFOVSelected(FOVSetting, text.text);
        }
        else
        {
            _Selection.OnFOVSelected(null, string.Empty);
            _Selection.Close();
        }
    }

    public void Select()
    {
        Check();
        text.color = _Selection.selectionTextColor;
    }

    public void Deselect()
    {
        Check();
        text.color = Color.white;
    }
}
