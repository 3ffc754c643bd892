// Stand-in for Unity's UnityEngine.RectTransform (the engine is not rebuilt): anchors, size and rect against the parent rect.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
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
