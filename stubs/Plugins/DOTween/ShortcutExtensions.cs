// Replacement for the DOTween plug-in: the shortcut tweens the scripts call on Unity objects.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween's own shortcuts, which also record the object as the tween's target, these
    /// build plain DOTween.To tweens and record no target.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration);
        }

        /// <summary>Tweens only the alpha of the graphic's colour (Image, RawImage, Text...).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, s => target.localScale = s, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(() => target.anchoredPosition.y, y =>
            {
                Vector2 pos = target.anchoredPosition;
                pos.y = y;
                target.anchoredPosition = pos;
            }, endValue, duration);
        }
    }
}
