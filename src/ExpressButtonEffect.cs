/*
 * Switches a button between an on look and an off look by toggling a list of effect objects, the
 * button's normal color and an Image sprite together. Init wires in a shared callback and an index
 * from a collection. SetEffectActive then reports each activation through that callback, so the
 * owner can turn the other effects off. The button's colors are read once, on the first color
 * change, and that copy is reused afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(ExpressButton))]
public class ExpressButtonEffect : MonoBehaviour
{
    [SerializeField] private bool m_bEnableColorToggle = false;
    [SerializeField] private Color m_onNormalColor = default(Color);
    [SerializeField] private Color m_offNormalColor = default(Color);
    /// <summary>
    /// Copy of the button's colors taken on first use; later calls change only its normalColor, so
    /// the other states keep the values first read.
    /// </summary>
    private ColorBlock m_ColorBlock;
    private bool m_colorBlockInited = false;

    [SerializeField] private bool m_bEnableSpriteToggle = false;
    [SerializeField] private Sprite m_onNormalSprite = null;
    [SerializeField] private Sprite m_offNormalSprite = null;
    [SerializeField] private Image m_spriteTarget = null;

    /// <summary>
    /// Index set by Init and passed to the callback; it stays -1 until Init runs.
    /// </summary>
    private int collectionID = -1;

    [SerializeField] private List<GameObject> visibleEffects = new List<GameObject>();

    public bool EnableColorToggle
    {
        get { return m_bEnableColorToggle; }
        set { m_bEnableColorToggle = value; }
    }

    public Color OnNormalColor
    {
        get { return m_onNormalColor; }
        set { m_onNormalColor = value; }
    }

    public Color OffNormalColor
    {
        get { return m_offNormalColor; }
        set { m_offNormalColor = value; }
    }

    /// <summary>
    /// The callback is added, not replaced, so each Init call adds one more subscriber; the initial
    /// state is applied with callback false, so setup never notifies the owner.
    /// </summary>
    public void Init(Action<int> ActiveCallback, int id, bool active = false)
    {
        effectSetActive += ActiveCallback;
        collectionID = id;
        SetEffectActive(active, false);
    }

    private Action<int> effectSetActive;

    public void SetEffectActive(bool active = false, bool callback = true)
    {
        for (int i = 0; i < visibleEffects.Count; i++)
        {
            visibleEffects[i].SetActive(active);
        }

        if (m_bEnableColorToggle)
        {
            if (!m_colorBlockInited)
            {
                m_ColorBlock = new ColorBlock();
                m_ColorBlock.normalColor = Button.colors.normalColor;
                m_ColorBlock.disabledColor = Button.colors.disabledColor;
                m_ColorBlock.pressedColor = Button.colors.pressedColor;
                m_ColorBlock.highlightedColor = Button.colors.highlightedColor;
                m_ColorBlock.colorMultiplier = Button.colors.colorMultiplier;
                m_ColorBlock.fadeDuration = Button.colors.fadeDuration;
                m_colorBlockInited = true;
            }      
                     
            // Both the button's graphics block and the stored copy get the new normal color;
            // Button.colors is reassigned because ColorBlock is a struct, so changing a copy alone
            // has no effect.
            Button.GraphicsColorBlock.normalColor = (active == false) ? m_offNormalColor : m_onNormalColor;
            m_ColorBlock.normalColor = (active == false) ? m_offNormalColor : m_onNormalColor;

            Button.colors = m_ColorBlock;
        }

        if (m_bEnableSpriteToggle)
        {
            // When no off sprite is set, the sprite shown on the first call becomes the off
            // sprite, so m_spriteTarget must be assigned whenever sprite toggling is on.
            if (m_offNormalSprite == null)
            {
                m_offNormalSprite = m_spriteTarget.sprite;
            }

            m_spriteTarget.sprite = (active == false) ? m_offNormalSprite : m_onNormalSprite;
        }

        // Only activation notifies, so deactivating effects from inside the callback cannot call
        // back again.
        if (active && effectSetActive != null)
        {
            if(callback)
            {
                effectSetActive(collectionID);
            }           
        }
    }

    private ExpressButton m_button;
    public ExpressButton Button
    {
        get
        {
            if (m_button == null)
            {
                m_button = GetComponent<ExpressButton>();
            }
            return m_button;
        }
    }

    public string Key;
}
