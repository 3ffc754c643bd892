/*
 * Lays out a card from an optional image, text and button: the image sits in slot 0 on the left,
 * and the text above the button in slot 1 on the right. ParseCard is the entry point.
 * CheckPartEnable decides from the content and the enable flags which parts and slots exist.
 * SetMainImage, SetMainButton and SetMainText then size each part into the Fixed* fields, which
 * ParseCard reads to stack the parts inside each slot, place the slots side by side, clamp the
 * result to the maximum card size and configure both scroll views. That order matters, because
 * each later step reads the public runtime fields the earlier ones wrote.
 */
using System;
using UnityEngine;

/// <summary>
/// Horizontal card: the image slot sits left of the text-and-button slot, and the card scrolls
/// horizontally when wider than MaxCardWidth.
/// </summary>
public class ExperienceCardLayout1 : GUITestBase
{
    /// <summary>
    /// Content inputs; they take effect only when ParseCard runs again.
    /// </summary>
    [Header("Content")]
    public Texture2D MainImage;
    /// <summary>
    /// When non-empty, the URL is used instead of MainImage; either one alone makes the image count
    /// as present.
    /// </summary>
    public string MainImageUrl;
    public string MainText;
    public string MainButtonTitle;
    /// <summary>
    /// The button still shows when this is empty, but clicking it then does nothing.
    /// </summary>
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
    [ObjectBinder("bind_slot_1_scroll_view")]
    public UnityEngine.UI.ScrollRect Slot1ScrollRect;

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
    /// Only the ratio of these two values is used, because the image is always drawn
    /// MainImageTargetHeight high; with the defaults its width is 1080 / 720 * 410 = 615.
    /// </summary>
    public float MainImageWidth = 1080;
    public float MainImageHeight = 720;

    [Header("Card Layout Const")]
    // 卡片容器间距
    public float CommonPadding = 20;
    // 卡片滚动条宽度
    public float ScrollBarWidth = 6;
    // 卡片限制最大尺寸限制
    public float MaxCardWidth = 800;
    public float MaxCardHeight = 450;
    /// <summary>
    /// Upper bound on the text width; shorter text keeps its smaller preferred width.
    /// </summary>
    public float MainTextTargetWidth = 300;

    // 按钮间距
    public float MainButtonPadding = 10;

    /// <summary>
    /// Outputs written on every ParseCard, so values edited here are overwritten by the next parse.
    /// </summary>
    [Header("Runtime Calculated")]

    public bool bHasMainImage = false;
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
    public bool bSlot1ScrollBarShow = false;

    public float FinalCardInnerWidth = 0;
    public float FinalCardInnerHeight = 0;


    /// <summary>
    /// With the defaults this is 800 - 2 * 20 = 760; content wider than this makes the main scroll
    /// view scroll horizontally.
    /// </summary>
    public float MaxCardInnerWidth
    {
        get
        {
            return MaxCardWidth - CommonPadding * 2;
        }
    }

    public float MainImageTargetHeight
    {
        get
        {
            // Inner height after padding; with the defaults 450 - 2*20 = 410. It also caps the
            // card's inner height and the slot 1 viewport.
            return MaxCardHeight - CommonPadding * 2;
        }
    }

    // 卡片初始化
    private bool _bInited = false;
    /// <summary>
    /// The _bInited guard makes localization run once per component, however often ParseCard is
    /// called.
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

        // Both slots are reactivated first so a slot hidden by an earlier parse can come back; the
        // branches below hide whichever slot is unused.
        Slot0.gameObject.SetActive(true);
        Slot1.gameObject.SetActive(true);

        AutoApply();

        // 检查主要内容是否可用
        CheckPartEnable();

        // 解析图片
        SetMainImage();
        // 解析按钮
        SetMainButton();

        // 解析文本
        SetMainText();

        // 如果容器一有组件，先固定一个尺寸
        if (bHasSlot0)
        {
            // Items in a slot stack top-down: the running height becomes a negative y offset, and
            // the slot width is the widest item.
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

                // The image is slot 0's only item, so it lands at the slot's origin and the slot
                // takes the image size, e.g. 615 x 410.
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
                if (currentSlot1ItemCount > 0)
                {
                    currentSlot1Height += CommonPadding / 2;
                }

                currentSlot1ItemCount++;

                // 文本绘制需要单独处理字体尺寸，手动调整一下尺寸
                MainTextComp.Rect().anchoredPosition = new Vector2(0, -currentSlot1Height - 4);
                // The height is read again after SetMainText narrowed the rect to FixedTextWidth,
                // so it matches the wrapping at the final width.
                FixedTextHeight = MainTextComp.preferredHeight;
                // 强制设置一个大小
                MainTextComp.Rect().sizeDelta = new Vector2(FixedTextWidth, FixedTextHeight);

                // 文本宽度计算
                if (FixedTextWidth > currentSlot1Width)
                {
                    currentSlot1Width = FixedTextWidth;
                }

                currentSlot1Height += FixedTextHeight;
            }

            // The button goes below the text with a CommonPadding / 2 gap: text 100 high puts the
            // button at y = -110, and the slot ends at 100 + 10 + 64 + 20 = 194.
            if(bHasMainButton)
            {
                // 增加按钮边距
                if (currentSlot1ItemCount > 0)
                {
                    currentSlot1Height += CommonPadding / 2;
                }

                currentSlot1ItemCount++;

                // 按钮宽度计算
                if (FixedButtonWidth > currentSlot1Width)
                {
                    currentSlot1Width = FixedButtonWidth; 
                }

                // Top-left pivot so the button lines up with the slot's left edge at the stacked
                // y.
                MainButtonComp.Rect().pivot = new Vector2(0, 1);
                MainButtonComp.Rect().anchoredPosition = new Vector2(0, -currentSlot1Height);

                currentSlot1Height += FixedButtonHeight;
            }

            // Bottom padding, added even when slot 1 holds only the button.
            currentSlot1Height += CommonPadding;

            // The slot width is the wider of text and button, e.g. text 300 and button 200 give
            // 300.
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
        // The slots are laid out left to right, and the card's inner height is the taller slot
        // before clamping.
        if (bHasSlot0)
        {
            // 增加容器边距
            if (cardCurrentItemCount > 0)
            {
                // Slots are placed left to right, separated by CommonPadding.
                currentCardInnerWidth += CommonPadding;
            }

            cardCurrentItemCount++;

            // Slot 0 always sits at x = 0 because it is placed first.
            Slot0.anchoredPosition = new Vector2(currentCardInnerWidth, 0);

            currentCardInnerWidth += FixedSlot0Width;

            if (FixedSlot0Height > currentCardInnerHeight)
            {
                currentCardInnerHeight = FixedSlot0Height;
            }
        }

        if (bHasSlot1)
        {
            // 增加容器边距
            if (cardCurrentItemCount > 0)
            {
                currentCardInnerWidth += CommonPadding;
            }

            cardCurrentItemCount++;

            // After a 615-wide slot 0, slot 1 starts at 615 + 20 = 635; without slot 0 it starts
            // at 0.
            Slot1.anchoredPosition = new Vector2(currentCardInnerWidth, 0);

            currentCardInnerWidth += FixedSlot1Width;

            // Both branches give the slot viewport MainImageTargetHeight and ScrollBarWidth of
            // extra width; only the vertical scrolling and the flag differ.
            if (FixedSlot1Height > MainImageTargetHeight)
            {
                // For example, text 400 high gives a slot height of 400 + 10 + 64 + 20 = 494 >
                // 410, so slot 1 scrolls vertically inside a 410-high viewport.
                bSlot1ScrollBarShow = true;

                // Only the scrolling case adds the scrollbar width to the card width.
                currentCardInnerWidth += ScrollBarWidth;

                Slot1ScrollRect.content.sizeDelta = new Vector2(FixedSlot1Width, FixedSlot1Height);
                Slot1ScrollRect.Rect().sizeDelta = new Vector2(FixedSlot1Width + ScrollBarWidth, MainImageTargetHeight);

                Slot1ScrollRect.horizontal = false;
                Slot1ScrollRect.horizontalScrollbar.value = 0.0f;
                Slot1ScrollRect.vertical = true;
                Slot1ScrollRect.verticalScrollbar.value = 1.0f;
            }
            else
            {
                bSlot1ScrollBarShow = false;
                Slot1ScrollRect.content.sizeDelta = new Vector2(FixedSlot1Width, FixedSlot1Height);
                Slot1ScrollRect.Rect().sizeDelta = new Vector2(FixedSlot1Width + ScrollBarWidth, MainImageTargetHeight);

                Slot1ScrollRect.horizontal = false;
                Slot1ScrollRect.horizontalScrollbar.value = 0.0f;
                Slot1ScrollRect.vertical = false;
                Slot1ScrollRect.verticalScrollbar.value = 1.0f;
            }

            // The card takes the slot's full content height here; the clamp below cuts it back to
            // MainImageTargetHeight.
            if (FixedSlot1Height > currentCardInnerHeight)
            {
                currentCardInnerHeight = FixedSlot1Height;
            }
        }

        // The width is clamped to MaxCardInnerWidth, but currentCardInnerWidth keeps the unclamped
        // value for sizing the scroll content.
        FinalCardInnerWidth = currentCardInnerWidth > MaxCardInnerWidth ? MaxCardInnerWidth : currentCardInnerWidth;
        // Example with defaults: the image is 410 high and 615 wide (1080 / 720 * 410). With a
        // slot 1 of 180 wide, inner width is 615 + 20 + 180 = 815, above 760, so the card scrolls
        // horizontally.
        FinalCardInnerHeight = currentCardInnerHeight > MainImageTargetHeight ? MainImageTargetHeight : currentCardInnerHeight;

        // 调整卡片主内容的尺寸
        if (currentCardInnerWidth > MaxCardInnerWidth)
        {
            // The content keeps the full width while the viewport is clamped, e.g. 815 against 760
            // leaves 55 to scroll.
            bMainScrollBarShow = true;
            MainScrollRect.content.sizeDelta = new Vector2(currentCardInnerWidth, FinalCardInnerHeight);
            // The viewport is made ScrollBarWidth taller so the horizontal scrollbar does not
            // cover content.
            MainScrollRect.Rect().sizeDelta = new Vector2(FinalCardInnerWidth, FinalCardInnerHeight + ScrollBarWidth);

            MainScrollRect.horizontal = true;
            MainScrollRect.horizontalScrollbar.value = 0.0f;
            MainScrollRect.vertical = false;
            MainScrollRect.verticalScrollbar.value = 1.0f;
        }
        else
        {
            // Here the content and viewport widths are equal, so both scroll directions are turned
            // off.
            bMainScrollBarShow = false;
            MainScrollRect.content.sizeDelta = new Vector2(currentCardInnerWidth, FinalCardInnerHeight);
            MainScrollRect.Rect().sizeDelta = new Vector2(FinalCardInnerWidth, FinalCardInnerHeight + ScrollBarWidth);

            MainScrollRect.horizontal = false;
            MainScrollRect.horizontalScrollbar.value = 0.0f;
            MainScrollRect.vertical = false;
            MainScrollRect.verticalScrollbar.value = 1.0f;
        }

        // Insets the scroll view by CommonPadding from the card's top-left, matching the 2 *
        // CommonPadding added to the card size next.
        MainScrollRect.Rect().anchoredPosition = new Vector2(CommonPadding, -CommonPadding);

        // 卡片整体尺寸变更
        this.Rect().sizeDelta = new Vector2(FinalCardInnerWidth + 2 * CommonPadding, FinalCardInnerHeight + 2 * CommonPadding);
    }

    void AutoApply()
    {
    }

    // 确认什么内容可以用到
    void CheckPartEnable()
    {
        // Each flag is reset before it is evaluated, so a part whose content was cleared since the
        // last parse is dropped.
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

        // Slot 0 exists exactly when the image does; slot 1 exists when the text, the button or
        // both do.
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

            // The texture is cleared first so an image from an earlier parse is not left showing
            // while the URL is fetched.
            MainImageComp.texture = null;

            if (string.IsNullOrEmpty(MainImageUrl))
            {
                MainImageComp.texture = MainImage;
            }
            else
            {
                // A null texture from the loader leaves the image blank; the layout size never
                // depends on the loaded texture, only on the configured ratio.
                DynamicResourceModule.LoadUrlResourceAsync(MainImageUrl, (Texture2D texture) => {
                    if (texture == null)
                    {
                        return;
                    }

                    MainImageComp.texture = texture;
                });
            }

            // The image fills the inner height and its width follows the configured aspect ratio.
            // A 0/0 ratio gives NaN, reset to 0 below.
            FixedImageHeight = MainImageTargetHeight;
            FixedImageWidth = (MainImageWidth / MainImageHeight) * FixedImageHeight;
            if (Single.IsNaN(FixedImageWidth))
            {
                FixedImageWidth = 0;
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
            // scrollview raycast not work
            MainTextComp.raycastTarget = false;
            // Raycasts are also turned off on the Image two levels up; any exception from that
            // lookup is caught and logged, and the layout continues.
            try
            {
                MainTextComp.transform.parent.parent.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
            } catch
            {
                BelnoRex.LogWarning("get scroll text parent viewport error");
            }
            // The width is set to the target before the text is assigned, so preferredHeight below
            // is measured with wrapping at MainTextTargetWidth.
            MainTextComp.Rect().sizeDelta = new Vector2(MainTextTargetWidth, 0);
            MainTextComp.text = MainText;

            // 计算文本宽度
            float mainTextPreferWidth = MainTextComp.preferredWidth > MainTextTargetWidth ? MainTextTargetWidth : MainTextComp.preferredWidth;
            // The text is no wider than MainTextTargetWidth.
            FixedTextWidth = mainTextPreferWidth;
            FixedTextHeight = MainTextComp.preferredHeight;

            MainTextComp.Rect().sizeDelta = new Vector2(FixedTextWidth, FixedTextHeight);
        }
        else
        {
            MainTextComp.gameObject.SetActive(false);
            // Clearing the text keeps a hidden part from carrying old content into a later parse.
            MainTextComp.text = null;
            FixedTextWidth = 0;
            FixedTextHeight = 0;
        }
    }

    // 设置按钮
    void SetMainButton()
    {
        // The unsupported tip is hidden on every parse; nothing here turns it back on.
        BtnUnsupportedTip.gameObject.SetActive(false);
        if (bHasMainButton)
        {
            MainButtonComp.gameObject.SetActive(true);
            MainButtonComp.interactable = true;

            // Old listeners are removed before adding one, so repeated parses do not stack click
            // handlers.
            MainButtonComp.onClick.RemoveAllListeners();
            MainButtonComp.onClick.AddListener(() => {
                if (!string.IsNullOrEmpty(MainButtonUrl))
                {
                    // Before the page at MainButtonUrl opens, the content player is asked to
                    // pause.
                    VeerYeast.Singleton<ContentPlayerModule>.Instance.PlayerManager.PlayerTryPause();
                    App.PlatformServiceSDK.NativeShowNativePage(MainButtonUrl);
                }
            });

            MainButtonTextComp.text = MainButtonTitle;

            float MainButtonFixedPreferredWidth = MainButtonTextComp.preferredWidth;
            float MainButtonFixedPreferredHeight = MainButtonTextComp.preferredHeight;

            // The button is its title width plus 80 and a fixed 64 high, e.g. a 120-wide title
            // gives 200 x 64.
            FixedButtonWidth = MainButtonFixedPreferredWidth + 80;
            FixedButtonHeight = 64;

            MainButtonComp.Rect().sizeDelta = new Vector2(FixedButtonWidth, FixedButtonHeight);
        }
        else
        {
            MainButtonComp.gameObject.SetActive(false);
            // Listeners are also cleared when the button is hidden, so no handler from an earlier
            // parse remains.
            MainButtonComp.onClick.RemoveAllListeners();
            FixedButtonWidth = 0;
            FixedButtonHeight = 0;
        }
    }
}
