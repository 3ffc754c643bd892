// Stand-in for Unity's UnityEngine.RectTransform (the engine is not rebuilt): anchors, size and rect against the parent rect.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        private Vector2 _AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _AnchoredPosition = Vector2.zero;
        private Vector2 _SizeDelta = new Vector2(100f, 100f);
        private Vector2 _Pivot = new Vector2(0.5f, 0.5f);
        private float _Z;

        internal RectTransform() { }

        public Vector2 anchorMin { get { return _AnchorMin; } set { _AnchorMin = value; } }

        public Vector2 anchorMax { get { return _AnchorMax; } set { _AnchorMax = value; } }

        public Vector2 anchoredPosition { get { return _AnchoredPosition; } set { _AnchoredPosition = value; } }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(_AnchoredPosition.x, _AnchoredPosition.y, _Z); }
            set
            {
                _AnchoredPosition = new Vector2(value.x, value.y);
                _Z = value.z;
            }
        }

        public Vector2 sizeDelta { get { return _SizeDelta; } set { _SizeDelta = value; } }

        public Vector2 pivot { get { return _Pivot; } set { _Pivot = value; } }

        public Vector2 offsetMin
        {
            get { return new Vector2(_AnchoredPosition.x - _SizeDelta.x * _Pivot.x, _AnchoredPosition.y - _SizeDelta.y * _Pivot.y); }
            set
            {
                Vector2 cur = offsetMin;
                float dx = value.x - cur.x;
                float dy = value.y - cur.y;
                _SizeDelta = new Vector2(_SizeDelta.x - dx, _SizeDelta.y - dy);
                _AnchoredPosition = new Vector2(_AnchoredPosition.x + dx * (1f - _Pivot.x), _AnchoredPosition.y + dy * (1f - _Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(_AnchoredPosition.x + _SizeDelta.x * (1f - _Pivot.x), _AnchoredPosition.y + _SizeDelta.y * (1f - _Pivot.y)); }
            set
            {
                Vector2 cur = offsetMax;
                float dx = value.x - cur.x;
                float dy = value.y - cur.y;
                _SizeDelta = new Vector2(_SizeDelta.x + dx, _SizeDelta.y + dy);
                _AnchoredPosition = new Vector2(_AnchoredPosition.x + dx * _Pivot.x, _AnchoredPosition.y + dy * _Pivot.y);
            }
        }

        // The parent's rect, or an empty rect at the origin when the parent is not a RectTransform.
        private Rect ParentRect()
        {
            RectTransform p = parent as RectTransform;
            return ReferenceEquals(p, null) ? new Rect(0f, 0f, 0f, 0f) : p.rect;
        }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect();
                float w = pr.width * (_AnchorMax.x - _AnchorMin.x) + _SizeDelta.x;
                float h = pr.height * (_AnchorMax.y - _AnchorMin.y) + _SizeDelta.y;
                return new Rect(-_Pivot.x * w, -_Pivot.y * h, w, h);
            }
        }

        // The pivot sits at anchoredPosition from the reference point that the anchors and pivot give in the parent rect.
        private Vector2 AnchorReference()
        {
            Rect pr = ParentRect();
            float ax = _AnchorMin.x + (_AnchorMax.x - _AnchorMin.x) * _Pivot.x;
            float ay = _AnchorMin.y + (_AnchorMax.y - _AnchorMin.y) * _Pivot.y;
            return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector3(r.x + _AnchoredPosition.x, r.y + _AnchoredPosition.y, _Z);
            }
            set
            {
                Vector2 r = AnchorReference();
                _AnchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
                _Z = value.z;
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect pr = ParentRect();
            if (axis == Axis.Horizontal)
            {
                _SizeDelta = new Vector2(size - pr.width * (_AnchorMax.x - _AnchorMin.x), _SizeDelta.y);
            }
            else
            {
                _SizeDelta = new Vector2(_SizeDelta.x, size - pr.height * (_AnchorMax.y - _AnchorMin.y));
            }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool bVertical = edge == Edge.Top || edge == Edge.Bottom;
            bool bEnd = edge == Edge.Top || edge == Edge.Right;
            float anchor = bEnd ? 1f : 0f;
            if (!bVertical)
            {
                _AnchorMin = new Vector2(anchor, _AnchorMin.y);
                _AnchorMax = new Vector2(anchor, _AnchorMax.y);
                _SizeDelta = new Vector2(size, _SizeDelta.y);
                float x = bEnd ? -inset - size * (1f - _Pivot.x) : inset + size * _Pivot.x;
                _AnchoredPosition = new Vector2(x, _AnchoredPosition.y);
            }
            else
            {
                _AnchorMin = new Vector2(_AnchorMin.x, anchor);
                _AnchorMax = new Vector2(_AnchorMax.x, anchor);
                _SizeDelta = new Vector2(_SizeDelta.x, size);
                float y = bEnd ? -inset - size * (1f - _Pivot.y) : inset + size * _Pivot.y;
                _AnchoredPosition = new Vector2(_AnchoredPosition.x, y);
            }
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.x, r.y, 0f);
            fourCornersArray[1] = new Vector3(r.x, r.y + r.height, 0f);
            fourCornersArray[2] = new Vector3(r.x + r.width, r.y + r.height, 0f);
            fourCornersArray[3] = new Vector3(r.x + r.width, r.y, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++)
            {
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
            }
        }

        // Copies the rect settings of another RectTransform (used when cloning).
        internal void CopyRectFrom(RectTransform o)
        {
            _AnchorMin = o._AnchorMin;
            _AnchorMax = o._AnchorMax;
            _AnchoredPosition = o._AnchoredPosition;
            _SizeDelta = o._SizeDelta;
            _Pivot = o._Pivot;
            _Z = o._Z;
        }
    }
}
