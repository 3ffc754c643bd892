using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using System;
using Text = UnityEngine.UI.Text;

public class SceneSelectItem : EnhancedScrollerCellView
{
    public RawImage ThumbnailRawImage;
    public Text TitleText;
    public Button Button;

    public Action<string> OnSceneSelected;

    private int _Index;
    private string _SceneUid;
    private SceneSelectionScrollView _ScrollView;

    public void Init(string title, int index, string sceneUid, SceneSelectionScrollView scrollView, Texture2D tex = null)
    {
        _SceneUid = sceneUid;
        ProcessTitleText(TitleText, title);
        ThumbnailRawImage.texture = tex;
        _Index = index;
        _ScrollView = scrollView;
    }

    private void Awake()
    {
         
        if (Button != null)
        {
            Button.onClick.AddListener(() => {

                if (OnSceneSelected != null)
                {
                    OnSceneSelected(_SceneUid);
                }

            });
        }
    }

    /// <summary>
    /// Runs every frame: repaints selection state and swaps in the real thumbnail once the parent
    /// has loaded it.
    /// </summary>
    void Update()
    {
        // Throws if Init has not run yet, since _ScrollView is null until then.
        bool isSelceted = _ScrollView.IsSceneIndexSelected(_Index);
        try
        {

            if (isSelceted)
            {
                Button.targetGraphic.color = Button.colors.disabledColor;
            }
            else
            {
                Button.targetGraphic.color = Button.colors.normalColor;
            }
        }
        catch
        {
            BelnoRex.Log("scene thumbnail rawimage catching exceptions ");
        }

        // Cells start with the placeholder; the texture is polled here because thumbnails arrive
        // after the cell is built.
        if (ThumbnailRawImage.texture == AppHierarchy.Instance.PlaceholderTexture)
        {
            if (_ScrollView != null)
            {
              
                ThumbnailRawImage.texture = _ScrollView.GetThumbnail(_Index);
            }
        }
         
    }

    //do something to the experience title, if there is a lot characters in the the title, we want to cut it and add some points
    public void ProcessTitleText(Text text, string texStr)
    {
        //get the width of the container
        ExperiencePortraitPanel portraitPanel = AppHierarchy.Instance.ExperiencePortraitPanel;
        ExperienceLandscapePanel landscapePanel = AppHierarchy.Instance.ExperienceLandscapePanel;
        float containerWidth = 0;
        try
        {
            SceneSelectionScrollView sceneSelectionScrollView = base.GetComponentInParent<SceneSelectionScrollView>();
            RectTransform rectTfm = sceneSelectionScrollView.GetComponent<RectTransform>();
            Vector2 rectSizeDelta = rectTfm.sizeDelta;
            containerWidth = rectSizeDelta.x;
        }
        catch
        {

        }



        // Width thresholds differ by orientation: 79 in portrait, 59 in landscape; the cut point
        // is set lower (60 or 40) to leave room for the "...".
        int maxTitleWidth = portraitPanel.gameObject.activeSelf ? 79 : 59;
        //if there is a tail orientating with '....' then we have to trim more character out
        int cutWidth = portraitPanel.gameObject.activeSelf ? 60 : 40;
        //the length of the text
        if (TextLengthCalcHelper.CalculateLengthAdvance(texStr).x > maxTitleWidth)
        {
            //the text is way too long, we have to trim it
            try
            {
                // Throws and keeps the full text if the split index is past the end; failures are
                // swallowed.
                string substring = texStr.Substring(0, GetSplitStrIndex(texStr, cutWidth));
                texStr = substring + "...";
            }
            catch
            {

            }
            //set the text alignment to left 
            text.alignment = TextAnchor.UpperLeft;

            // Left-aligned text is shifted left by half the parent's width, or by 80 when that
            // width could not be read.
            text.rectTransform.localPosition = (int)containerWidth != 0 ? new Vector3(-containerWidth / 2, text.rectTransform.localPosition.y, text.rectTransform.localPosition.z) : new Vector3(-80, text.rectTransform.localPosition.y, text.rectTransform.localPosition.z);

        }
        else
        {
            //if the text is shorter than expected, keep it center align
            text.alignment = TextAnchor.UpperCenter;
            //move the text to the center
            text.rectTransform.localPosition = new Vector3(0, text.rectTransform.localPosition.y, text.rectTransform.localPosition.z);
        }
        //put the evaluated text to the visible spot back 
        text.text = texStr;
    }

    /// <summary>
    /// Finds the index at which the advance width of the text reaches the given length.
    /// </summary>
    /// <returns>The split string index.</returns>
    /// <param name="text">The text to split.</param>
    /// <param name="composelength">The target width.</param>
    private int GetSplitStrIndex(string text, int composelength)
    {
        //through the proccess the text first increase length by inserting more characters at the end

        for (int i = 1; i < text.Length; i++)
        {
            if (TextLengthCalcHelper.CalculateLengthAdvance(text.Substring(0, i)).x >= composelength)
            {
                return i;
            }
        }
        return text.Length;

    }




}
