/*
 * Lays out a card with an optional image, text and button, stacked top to bottom inside a scroll
 * view and capped at a maximum size. ParseCard drives everything: it runs the one-time
 * localization in Init and lets CheckPartEnable decide which parts and slots are present.
 * SetMainImage, SetMainText and SetMainButton then size each part into the Fixed* fields, after
 * which ParseCard stacks the image in Slot0 and the text and button in Slot1, stacks the slots in
 * the card and clamps the result. The Runtime Calculated fields are the state these steps share,
 * so the helpers must run in that order before any stacking.
 */
using System;
using UnityEngine;

public class ExperienceCardLayout0 : GUITestBase 
{
    // 内容设置
    [Header("Content")]
    public Texture2D MainImage;
    /// <summary>
    /// When non-empty, this URL is loaded instead of MainImage, and it alone is enough for the
    /// image to count as present.
    /// </summary>
    public string MainImageUrl;
    public string MainText;
    public string MainButtonTitle;
    public string MainButtonUrl;

    public string MainButtonContentSafeId;

    [Header("Card Layout Binder")]
    [ObjectBinder("bind_main_image")]
    public UnityEngine.UI.RawImage MainImageComp;
    [ObjectBinder("bind_main_text")]
    public UnityEngine.UI.Text MainTextComp;
    [ObjectBinder("bind_main_button")]
    public ExpressButton MainButtonComp;
    [ObjectBinder("bind_main_button_text")]
    public UnityEngine.UI.Text MainButtonTextComp;
    [ObjectBinder("bind_card_bg")]
    public RectTransform Background;

    [ObjectBinder("bind_main_scroll_view")]
    public UnityEngine.UI.ScrollRect MainScrollRect;

    [ObjectBinder("bind_slot_0")]
    public RectTransform Slot0;
    [ObjectBinder("bind_slot_1")]
    public RectTransform Slot1;

    [ObjectBinder("bind_button_unsupport")]
    public RectTransform BtnUnsupportedTip;

    [Header("Content Config")]
    // 移出元素是否启用
    public bool bMainImageEnable = true;
    public bool bMainTextEnable = true;
    public bool bMainButtonEnable = true;
    /// <summary>
    /// Only the ratio of these two matters, because the image is always drawn at the card's inner
    /// width; the defaults give 410 * 720 / 1080 ≈ 273.3 high.
    /// </summary>
    public float MainImageWidth = 1080;
    public float MainImageHeight = 720;

    [Header("Card Layout Const")]
    // 卡片容器间距
    public float CommonPadding = 20;
    // 卡片滚动条宽度
    public float ScrollBarWidth = 6;
    // 卡片限制最大尺寸限制
    public float MaxCardWidth = 450;
    public float MaxCardHeight = 450;

    // 按钮间距
    public float MainButtonPadding = 10;

    [Header("Runtime Calculated")]

    public bool bHasMainImage = false;
    /// <summary>
    /// Written by the Set helpers and by the slot stacking in ParseCard, then read back when
    /// placing parts.
    /// </summary>
    public float FixedImageWidth = 0;
    public float FixedImageHeight = 0;
    public bool bHasMainText = false;
    public float FixedTextWidth = 0;
    public float FixedTextHeight = 0;
    public bool bHasMainButton = false;
    public float FixedButtonWidth = 0;
    public float FixedButtonHeight = 0;

    public bool bHasSlot0 = false;
    public float FixedSlot0Width = 0;
    public float FixedSlot0Height = 0;
    public bool bHasSlot1 = false;
    public float FixedSlot1Width = 0;
    public float FixedSlot1Height = 0;

    public bool bMainScrollBarShow = false;

    /// <summary>
    /// Inner size after clamping to MaxCardInnerWidth and MaxCardInnerHeight; the card itself adds
    /// CommonPadding on every side.
    /// </summary>
    public float FinalCardInnerWidth = 0;
    public float FinalCardInnerHeight = 0;


    /// <summary>
    /// With the defaults this is 450 - 2 * 20 = 410; both the image width and the text width cap
    /// use it.
    /// </summary>
    public float MaxCardInnerWidth
    {
        get
        {
            return MaxCardWidth - CommonPadding * 2;
        }
    }

    public float MaxCardInnerHeight
    {
        get
        {
            return MaxCardHeight - CommonPadding * 2;
        }
    }

    public float MainImageTargetWidth
    {
        get
        {
            return MaxCardInnerWidth;
        }
    }

    // 卡片初始化
    private bool _bInited = false;
    /// <summary>
    /// Guarded by _bInited so the text localization pass runs only once per card, however often
    /// ParseCard is called.
    /// </summary>
    void Init()
    {
        if (_bInited)
        {
            return;
        }

        _bInited = true;

        // textlocalization
        ExpressUIUtils.MonoBehaviourTextLocalization(this);
    }

    // 测试函数
    public void Test_ParseCard()
    {
        ParseCard();
    }

    // 用于测试和实际布局互动体验的解析脚本
    public void ParseCard()
    {
        if (!_bInited)
        {
            Init();
        }

        // Both slots are switched back on first, because a previous parse may have hidden one that
        // now has content.
        Slot0.gameObject.SetActive(true);
        Slot1.gameObject.SetActive(true);

        // 检查主要内容是否可用
        CheckPartEnable();

        // 解析图片
        SetMainImage();

        // 解析文本
        SetMainText();

        // 解析按钮
        SetMainButton();

        // 如果容器一有组件，先固定一个尺寸
        if (bHasSlot0)
        {
            float currentSlot0Width = 0;
            float currentSlot0Height = 0;
            int currentSlot0ItemCount = 0;

            // 计算图片
            if (bHasMainImage)
            {
                // 增加图片边距
                if (currentSlot0ItemCount > 0)
                {
                    currentSlot0Height += CommonPadding / 2;
                }

                currentSlot0ItemCount++;

                // The image sits at the slot's top-left; as the slot's first and only item it gets
                // no padding above it.
                MainImageComp.Rect().anchoredPosition = new Vector2(currentSlot0Width, -currentSlot0Height);

                // Image Width Compute
                if (FixedImageWidth > currentSlot0Width)
                {
                    currentSlot0Width = FixedImageWidth;
                }

                currentSlot0Height += FixedImageHeight;
            }

            FixedSlot0Width = currentSlot0Width;
            FixedSlot0Height = currentSlot0Height;

            Slot0.sizeDelta = new Vector2(FixedSlot0Width, FixedSlot0Height);
        }
        else
        {
            Slot0.gameObject.SetActive(false);
            FixedSlot0Width = 0;
            FixedSlot0Height = 0;
        }

        // 如果容器二有组件，先固定一个尺寸
        if (bHasSlot1)
        {
            float currentSlot1Width = 0;
            float currentSlot1Height = 0;
            int currentSlot1ItemCount = 0;
            if(bHasMainText)
            {
                // 增加文本边距
                if (currentSlot1ItemCount > 0)
                {
                    currentSlot1Height += CommonPadding / 2;
                }

                currentSlot1ItemCount++;

                MainTextComp.Rect().anchoredPosition = new Vector2(0, -currentSlot1Height);
                // 文本宽度计算
                if (FixedTextWidth > currentSlot1Width)
                {
                    currentSlot1Width = FixedTextWidth;
                }

                currentSlot1Height += FixedTextHeight;
            }

            if(bHasMainButton)
            {
                // 增加按钮边距
                if (currentSlot1ItemCount > 0)
                {
                    // Items in a slot are separated by half of CommonPadding; e.g. text 50 high
                    // puts the button at y -60 and makes the slot 50 + 10 + 64 = 124 high.
                    currentSlot1Height += CommonPadding / 2;
                }

                currentSlot1ItemCount++;

                // 按钮宽度计算
                if (FixedButtonWidth > currentSlot1Width)
                {
                    currentSlot1Width = FixedButtonWidth;
                }

                // This x is provisional and is overwritten below once the final inner width is
                // known.
                MainButtonComp.Rect().anchoredPosition = new Vector2(currentSlot1Width / 2, -currentSlot1Height);
                currentSlot1Height += FixedButtonHeight;
            }

            FixedSlot1Width = currentSlot1Width;
            FixedSlot1Height = currentSlot1Height;

            Slot1.sizeDelta = new Vector2(FixedSlot1Width, FixedSlot1Height);
        }
        else
        {
            Slot1.gameObject.SetActive(false);
            FixedSlot1Width = 0;
            FixedSlot1Height = 0;
        }

        // 计算本次互动组件调整后的尺寸
        float currentCardInnerWidth = 0;
        float currentCardInnerHeight = 0;
        int cardCurrentItemCount = 0;
        if (bHasSlot0)
        {
            // 增加容器边距
            if (cardCurrentItemCount > 0)
            {
                // Slots are separated by a full CommonPadding; e.g. a 273.3 high image slot puts
                // Slot1 at y -293.3, giving a 417.3 inner height.
                currentCardInnerHeight += CommonPadding;
            }

            cardCurrentItemCount++;

            Slot0.anchoredPosition = new Vector2(0, -currentCardInnerHeight);

            currentCardInnerHeight += FixedSlot0Height;

            if (FixedSlot0Width > currentCardInnerWidth)
            {
                currentCardInnerWidth = FixedSlot0Width;
            }
        }

        if (bHasSlot1)
        {
            // 增加容器边距
            if (cardCurrentItemCount > 0)
            {
                currentCardInnerHeight += CommonPadding;
            }

            cardCurrentItemCount++;

            Slot1.anchoredPosition = new Vector2(0, -currentCardInnerHeight);

            currentCardInnerHeight += FixedSlot1Height;

            if (FixedSlot1Width > currentCardInnerWidth)
            {
                currentCardInnerWidth = FixedSlot1Width;
            }
        }

        // Clamping happens only after both slots are stacked, so the unclamped height still
        // decides scrolling below.
        FinalCardInnerWidth = currentCardInnerWidth > MaxCardInnerWidth ? MaxCardInnerWidth : currentCardInnerWidth;
        FinalCardInnerHeight = currentCardInnerHeight > MaxCardInnerHeight ? MaxCardInnerHeight : currentCardInnerHeight;

        // Text x becomes half the leftover width, e.g. (410 - 300) / 2 = 55 for 300 wide text, and
        // button x becomes half the inner width; both run even when those parts are hidden.
        MainTextComp.Rect().anchoredPosition = new Vector2(FinalCardInnerWidth / 2 - FixedTextWidth / 2, MainTextComp.Rect().anchoredPosition.y);
        MainButtonComp.Rect().anchoredPosition = new Vector2(FinalCardInnerWidth / 2, MainButtonComp.Rect().anchoredPosition.y);

        // 调整卡片主内容的尺寸
        if (currentCardInnerHeight > MaxCardInnerHeight)
        {
            bMainScrollBarShow = true;
            MainScrollRect.content.sizeDelta = new Vector2(FinalCardInnerWidth, currentCardInnerHeight);
            MainScrollRect.Rect().sizeDelta = new Vector2(FinalCardInnerWidth + ScrollBarWidth, FinalCardInnerHeight);

            MainScrollRect.horizontal = false;
            MainScrollRect.horizontalScrollbar.value = 0.0f;
            MainScrollRect.vertical = true;
            MainScrollRect.verticalScrollbar.value = 1.0f;
        }
        else
        {
            bMainScrollBarShow = false;
            MainScrollRect.content.sizeDelta = new Vector2(FinalCardInnerWidth, currentCardInnerHeight);
            MainScrollRect.Rect().sizeDelta = new Vector2(FinalCardInnerWidth + ScrollBarWidth, FinalCardInnerHeight);

            MainScrollRect.horizontal = false;
            MainScrollRect.horizontalScrollbar.value = 0.0f;
            MainScrollRect.vertical = false;
            MainScrollRect.verticalScrollbar.value = 1.0f;
        }

        // The view is inset by CommonPadding from the card's top-left corner.
        MainScrollRect.Rect().anchoredPosition = new Vector2(CommonPadding, -CommonPadding);

        // 卡片整体尺寸变更
        this.Rect().sizeDelta = new Vector2(FinalCardInnerWidth + 2 * CommonPadding, FinalCardInnerHeight + 2 * CommonPadding);
    }

    // 确认什么内容可以用到
    void CheckPartEnable()
    {
        // Each flag is reset before testing, so a part removed since the last parse is hidden
        // again.
        bHasMainImage = false;
        if(bMainImageEnable)
        {
            if(MainImage != null || !string.IsNullOrEmpty(MainImageUrl))
            {
                bHasMainImage = true;
            }
        }

        bHasMainText = false;
        if(bMainTextEnable && !string.IsNullOrEmpty(MainText))
        {
            bHasMainText = true;
        }

        bHasMainButton = false;
        if(bMainButtonEnable && !string.IsNullOrEmpty(MainButtonTitle))
        {
            bHasMainButton = true;
        }

        // Slot0 holds only the image; Slot1 holds the text and the button, and exists if either
        // does.
        bHasSlot0 = false;
        if(bHasMainImage)
        {
            bHasSlot0 = true;
        }

        bHasSlot1 = false;
        if(bHasMainText || bHasMainButton)
        {
            bHasSlot1 = true;
        }
    }

    // 设置图片Image
    void SetMainImage()
    {
        if(bHasMainImage)
        {
            MainImageComp.gameObject.SetActive(true);

            // The texture is cleared first so a previous image does not stay visible while a URL
            // loads; a null texture from the loader leaves it empty.
            MainImageComp.texture = null;

            if (string.IsNullOrEmpty(MainImageUrl))
            {
                MainImageComp.texture = MainImage;
            }
            else
            {
                DynamicResourceModule.LoadUrlResourceAsync(MainImageUrl, (Texture2D texture) => {
                    if (texture == null)
                    {
                        return;
                    }

                    MainImageComp.texture = texture;
                });
            }

            FixedImageWidth = MainImageTargetWidth;
            FixedImageHeight = (MainImageHeight / MainImageWidth) * FixedImageWidth;
            // A zero MainImageWidth with a zero MainImageHeight gives 0 / 0 = NaN, which is turned
            // into a zero height here.
            if(Single.IsNaN(FixedImageHeight))
            {
                FixedImageHeight = 0;
            }
            MainImageComp.Rect().sizeDelta = new Vector2(FixedImageWidth, FixedImageHeight);
        }
        else
        {
            MainImageComp.gameObject.SetActive(false);
            MainImageComp.texture = null;
            FixedImageHeight = 0;
            FixedImageWidth = 0;
        }
    }

    // 设置文本
    void SetMainText()
    {
        if(bHasMainText)
        {
            MainTextComp.gameObject.SetActive(true);
            // The width is set to the cap before the text is assigned so the preferred height is
            // measured for text wrapped at that width; a preferred width above the cap is clamped
            // to it.
            MainTextComp.Rect().sizeDelta = new Vector2(MaxCardInnerWidth, 0);
            MainTextComp.text = MainText;

            // 计算文本宽度
            FixedTextWidth = MainTextComp.preferredWidth > MaxCardInnerWidth ? MaxCardInnerWidth : MainTextComp.preferredWidth;
            FixedTextHeight = MainTextComp.preferredHeight;

            MainTextComp.Rect().sizeDelta = new Vector2(FixedTextWidth, FixedTextHeight);
        }
        else
        {
            MainTextComp.gameObject.SetActive(false);
            MainTextComp.text = null;
            FixedTextWidth = 0;
            FixedTextHeight = 0;
        }
    }

    // 设置按钮
    void SetMainButton()
    {
        // The unsupported tip is hidden on every parse, whether or not there is a button.
        BtnUnsupportedTip.gameObject.SetActive(false);
        if(bHasMainButton)
        {
            MainButtonComp.gameObject.SetActive(true);
            MainButtonComp.interactable = true;

            // Old listeners are removed so repeated parsing does not stack click handlers; a click
            // with an empty MainButtonUrl does nothing, otherwise it pauses the player and opens
            // the URL as a native page.
            MainButtonComp.onClick.RemoveAllListeners();
            MainButtonComp.onClick.AddListener(() => {
                if(!string.IsNullOrEmpty(MainButtonUrl))
                {
                    VeerYeast.Singleton<ContentPlayerModule>.Instance.PlayerManager.PlayerTryPause();
                    App.PlatformServiceSDK.NativeShowNativePage(MainButtonUrl);
                }
            });

            MainButtonTextComp.text = MainButtonTitle;

            float buttonTextWidth = MainButtonTextComp.preferredWidth;
            float buttonTextHeight = MainButtonTextComp.preferredHeight;

            // The button is the title's preferred width plus 80, at a fixed 64 height; e.g. a 100
            // wide title gives 180 by 64.
            FixedButtonWidth = buttonTextWidth + 80;
            FixedButtonHeight = 64;

            MainButtonComp.Rect().sizeDelta = new Vector2(FixedButtonWidth, FixedButtonHeight);
        }
        else
        {
            MainButtonComp.gameObject.SetActive(false);
            MainButtonComp.onClick.RemoveAllListeners();
            FixedButtonWidth = 0;
            FixedButtonHeight = 0;
        }
    }
}
