// Stand-in for Unity's UnityEngine.Rect and UnityEngine.LayerMask (the engine is not rebuilt).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        private float _X;
        private float _Y;
        private float _Width;
        private float _Height;

        public Rect(float x, float y, float width, float height)
        {
            _X = x;
            _Y = y;
            _Width = width;
            _Height = height;
        }

        /// <summary>
        /// These properties are read-only in this stub, while Unity's Rect also lets x, y, width
        /// and height be set.
        /// </summary>
        public float x { get { return _X; } }
        public float y { get { return _Y; } }
        public float width { get { return _Width; } }
        public float height { get { return _Height; } }

        public float xMin { get { return _X; } }
        public float yMin { get { return _Y; } }
        public float xMax { get { return _X + _Width; } }
        public float yMax { get { return _Y + _Height; } }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public static bool operator ==(Rect lhs, Rect rhs)
        {
            return lhs._X == rhs._X && lhs._Y == rhs._Y && lhs._Width == rhs._Width && lhs._Height == rhs._Height;
        }

        public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }

        public bool Equals(Rect other) { return this == other; }
        public override bool Equals(object other) { return other is Rect && this == (Rect)other; }
        public override int GetHashCode() { return _X.GetHashCode() ^ (_Width.GetHashCode() << 2) ^ (_Y.GetHashCode() >> 2) ^ (_Height.GetHashCode() >> 1); }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return string.Format("(x:{0}, y:{1}, width:{2}, height:{3})", _X.ToString("F2", c), _Y.ToString("F2", c),
                _Width.ToString("F2", c), _Height.ToString("F2", c));
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers plus the project's own (see EGameObjectLayer in VeerInteractiveParam.cs).
        private static readonly string[] _LayerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "FrontUI", "Left", "Right", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
        };

        private int _Mask;

        public static implicit operator int(LayerMask mask) { return mask._Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask._Mask = intVal;
            return mask;
        }

        /// <summary>
        /// Layer names come from the fixed table above, not from the project's layer settings as in
        /// Unity; an unknown name gives -1, as in Unity.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(_LayerNames, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException("layerNames");
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
