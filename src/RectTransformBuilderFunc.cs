/*
 * Provides chainable RectTransform extension methods. Each one sets a property and returns the
 * same rect, so calls can be written one after another. SetAnchor and SetPivot turn a TextAnchor
 * into a point in normalized rect coordinates, from the nine shared vectors. In those coordinates
 * (0, 0) is the lower-left corner and (1, 1) the upper-right.
 */
using UnityEngine;

public static class RectTransformBuilderFunc
{
    /// <summary>
    /// Returning the rect lets calls chain, e.g.
    /// rect.SetAnchor(...).SetPivot(...).SetSizeDelta(...).
    /// </summary>
    static public RectTransform SetAnchoredPosition3D(this RectTransform rect, Vector3 anchoredPosition3D)
    {
        rect.anchoredPosition3D = anchoredPosition3D;
        return rect;
    }

    static public RectTransform SetAnchoredPosition(this RectTransform rect, Vector2 anchoredPosition)
    {
        rect.anchoredPosition = anchoredPosition;
        return rect;
    }

    static public RectTransform SetSizeDelta(this RectTransform rect, Vector2 sizeDelta)
    {
        rect.sizeDelta = sizeDelta;
        return rect;
    }

    /// <summary>
    /// Normalized points: x runs 0 to 1 from left to right, and y runs 0 to 1 from bottom to top,
    /// so upper-left is (0, 1).
    /// </summary>
    public static Vector2 V_UPPER_LEFT = new Vector2(0, 1);
    public static Vector2 V_UPPER_CENTER = new Vector2(0.5f, 1);
    public static Vector2 V_UPPER_RIGHT = new Vector2(1, 1);
    public static Vector2 V_MIDDLE_LEFT = new Vector2(0, 0.5f);
    public static Vector2 V_MIDDLE_CENTER = new Vector2(0.5f, 0.5f);
    public static Vector2 V_MIDDLE_RIGHT = new Vector2(1, 0.5f);
    public static Vector2 V_LOWER_LEFT = new Vector2(0, 0);
    public static Vector2 V_LOWER_CENTER = new Vector2(0.5f, 0);
    public static Vector2 V_LOWER_RIGHT = new Vector2(1, 0);

    /// <summary>
    /// Sets anchorMin and anchorMax to the same point, so the rect does not stretch with its parent
    /// and sizeDelta alone gives its size. E.g. MiddleRight puts both anchors at (1, 0.5), and
    /// anchoredPosition is then measured from the middle of the parent's right edge.
    /// </summary>
    static public RectTransform SetAnchor(this RectTransform rect, TextAnchor anchor)
    {
        switch (anchor)
        {
            case TextAnchor.UpperLeft:
                {
                    rect.anchorMin = V_UPPER_LEFT;
                    rect.anchorMax = V_UPPER_LEFT;
                }
                break;
            case TextAnchor.UpperCenter:
                {
                    rect.anchorMin = V_UPPER_CENTER;
                    rect.anchorMax = V_UPPER_CENTER;
                }
                break;
            case TextAnchor.UpperRight:
                {
                    rect.anchorMin = V_UPPER_RIGHT;
                    rect.anchorMax = V_UPPER_RIGHT;
                }
                break;
            case TextAnchor.MiddleLeft:
                {
                    rect.anchorMin = V_MIDDLE_LEFT;
                    rect.anchorMax = V_MIDDLE_LEFT;
                }
                break;
            case TextAnchor.MiddleCenter:
                {
                    rect.anchorMin = V_MIDDLE_CENTER;
                    rect.anchorMax = V_MIDDLE_CENTER;
                }
                break;
            case TextAnchor.MiddleRight:
                {
                    rect.anchorMin = V_MIDDLE_RIGHT;
                    rect.anchorMax = V_MIDDLE_RIGHT;
                }
                break;
            case TextAnchor.LowerLeft:
                {
                    rect.anchorMin = V_LOWER_LEFT;
                    rect.anchorMax = V_LOWER_LEFT;
                }
                break;
            case TextAnchor.LowerCenter:
                {
                    rect.anchorMin = V_LOWER_CENTER;
                    rect.anchorMax = V_LOWER_CENTER;
                }
                break;
            case TextAnchor.LowerRight:
                {
                    rect.anchorMin = V_LOWER_RIGHT;
                    rect.anchorMax = V_LOWER_RIGHT;
                }
                break;
        }
        return rect;
    }

    /// <summary>
    /// Uses the same mapping for the pivot, the point the rect is positioned, rotated and scaled
    /// around. E.g. UpperLeft gives (0, 1).
    /// </summary>
    static public RectTransform SetPivot(this RectTransform rect, TextAnchor anchor)
    {
        switch (anchor)
        {
            case TextAnchor.UpperLeft:
                {
                    rect.pivot = V_UPPER_LEFT;
                }
                break;
            case TextAnchor.UpperCenter:
                {
                    rect.pivot = V_UPPER_CENTER;
                }
                break;
            case TextAnchor.UpperRight:
                {
                    rect.pivot = V_UPPER_RIGHT;
                }
                break;
            case TextAnchor.MiddleLeft:
                {
                    rect.pivot = V_MIDDLE_LEFT;
                }
                break;
            case TextAnchor.MiddleCenter:
                {
                    rect.pivot = V_MIDDLE_CENTER;
                }
                break;
            case TextAnchor.MiddleRight:
                {
                    rect.pivot = V_MIDDLE_RIGHT;
                }
                break;
            case TextAnchor.LowerLeft:
                {
                    rect.pivot = V_LOWER_LEFT;
                }
                break;
            case TextAnchor.LowerCenter:
                {
                    rect.pivot = V_LOWER_CENTER;
                }
                break;
            case TextAnchor.LowerRight:
                {
                    rect.pivot = V_LOWER_RIGHT;
                }
                break;
        }
        return rect;
    }
}
