// Stand-in for Unity's UI graphics (Graphic, MaskableGraphic, Image, RawImage, Text, CanvasRenderer) (the engine is not rebuilt).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>Per-graphic render state; only the cull flag is kept.</summary>
    public sealed class CanvasRenderer : Component
    {
        public bool cull { get; set; }
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        private Color _Color = Color.white;
        private Material _Material;

        public virtual Color color
        {
            get { return _Color; }
            // Only stores the value; Unity's setter also marks the graphic for a redraw.
            set { _Color = value; }
        }

        public virtual Material material
        {
            // Gives null when no material was set, where Unity gives the default UI material.
            get { return _Material; }
            set { _Material = value; }
        }

        public bool raycastTarget { get; set; } = true;

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>(); }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Sliced = 1
        }

        private float _FillAmount = 1f;

        public Sprite sprite { get; set; }

        public Type type { get; set; }

        public float fillAmount
        {
            get { return _FillAmount; }
            set { _FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        private string _Text = "";

        public virtual string text
        {
            get { return _Text; }
            set { _Text = value ?? ""; }
        }

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }

        // There is no font rasteriser: a wide (CJK) character counts as one em, any other as half an em.
        private float CharWidth(char c)
        {
            return c >= '\u2E80' ? fontSize : fontSize * 0.5f;
        }

        /// <summary>Width of the longest line, unwrapped.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in _Text.Split('\n'))
                {
                    float width = 0f;
                    foreach (char c in line)
                    {
                        width += CharWidth(c);
                    }
                    widest = Mathf.Max(widest, width);
                }
                return widest;
            }
        }

        /// <summary>Line count times the line height; lines wrap at the rect width when wrapping is on.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float wrapWidth = 0f;
                if (horizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null)
                {
                    wrapWidth = rectTransform.rect.width;
                }
                int lines = 0;
                foreach (string line in _Text.Split('\n'))
                {
                    lines++;
                    float width = 0f;
                    foreach (char c in line)
                    {
                        float w = CharWidth(c);
                        // Breaks at the first character that no longer fits, not at word
                        // boundaries as Unity's text generator does; the first character of a line
                        // never breaks, even when it is wider than the rect.
                        if (wrapWidth > 0f && width > 0f && width + w > wrapWidth)
                        {
                            lines++;
                            width = 0f;
                        }
                        width += w;
                    }
                }
                return lines * fontSize * lineSpacing;
            }
        }
    }
}
