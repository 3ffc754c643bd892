// Stand-in for Unity's UI layout and canvas helpers (layout groups, CanvasScaler, GraphicRaycaster, RectTransformUtility) (the engine is not rebuilt).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// Screen-space-overlay maths (no camera): a ray from the screen point along +z meets the rect's plane,
        /// and the hit, in the rect's local space, must lie inside rect.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector3 origin = new Vector3(screenPoint.x, screenPoint.y, -100f);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(Vector3.forward, normal);
            if (Mathf.Abs(denom) < 1e-6f)
            {
                return false;
            }
            float distance = Vector3.Dot(rect.position - origin, normal) / denom;
            if (distance < 0f)
            {
                return false;
            }
            Vector3 local = rect.InverseTransformPoint(origin + Vector3.forward * distance);
            return rect.rect.Contains(new Vector2(local.x, local.y));
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Holds layout settings; there is no layout pass.</summary>
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public bool childForceExpandHeight { get; set; } = true;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
    }

    public class CanvasScaler : UIBehaviour
    {
    }

    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
