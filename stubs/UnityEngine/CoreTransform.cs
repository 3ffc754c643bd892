// Stand-in for Unity's UnityEngine.Transform (the engine is not rebuilt): hierarchy and local/world placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is defined in this stub, unlike Unity, where Space also has World.
    /// </summary>
    public enum Space
    {
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> ChildList = new List<Transform>();
        private Transform _Parent;
        private Vector3 _LocalPosition = Vector3.zero;
        private Quaternion _LocalRotation = Quaternion.identity;
        private Vector3 _LocalScale = Vector3.one;

        // Only a game object makes its transform.
        internal Transform() { }

        // Hierarchy

        public Transform parent
        {
            // parent is read-only in this stub, unlike Unity, where setting it works like
            // SetParent with the world placement kept.
            get { return _Parent; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _Parent)) return;
            for (Transform t = p; !ReferenceEquals(t, null); t = t._Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: a transform can't be its own ancestor.");
                    return;
                }
            }
            Vector3 worldPos = Vector3.zero;
            Quaternion worldRot = Quaternion.identity;
            Vector3 worldScale = Vector3.one;
            if (worldPositionStays)
            {
                worldPos = position;
                worldRot = rotation;
                worldScale = lossyScale;
            }
            DetachFromParentRaw();
            _Parent = p;
            if (!ReferenceEquals(p, null)) p.ChildList.Add(this);
            if (worldPositionStays)
            {
                rotation = worldRot;
                position = worldPos;
                Vector3 ps = ReferenceEquals(_Parent, null) ? Vector3.one : _Parent.lossyScale;
                _LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            gameObject.UpdateActiveState();
        }

        internal void SetParentForClone(Transform p)
        {
            DetachFromParentRaw();
            _Parent = p;
            if (!ReferenceEquals(p, null)) p.ChildList.Add(this);
        }

        internal void DetachFromParentRaw()
        {
            if (!ReferenceEquals(_Parent, null)) _Parent.ChildList.Remove(this);
            _Parent = null;
        }

        // Takes the place of another transform of the same game object (Transform replaced by RectTransform).
        internal void TakeOver(Transform old)
        {
            _Parent = old._Parent;
            if (!ReferenceEquals(_Parent, null))
            {
                int idx = _Parent.ChildList.IndexOf(old);
                _Parent.ChildList[idx] = this;
            }
            CopyLocalFrom(old);
            ChildList.AddRange(old.ChildList);
            foreach (Transform c in ChildList)
            {
                c._Parent = this;
            }
            old.ChildList.Clear();
            old._Parent = null;
        }

        // Copies the local placement of another transform; between a Transform and a RectTransform the parent must already be set.
        internal void CopyLocalFrom(Transform o)
        {
            _LocalRotation = o._LocalRotation;
            _LocalScale = o._LocalScale;
            RectTransform rt = this as RectTransform;
            RectTransform ort = o as RectTransform;
            if (!ReferenceEquals(rt, null) && !ReferenceEquals(ort, null)) rt.CopyRectFrom(ort);
            else localPosition = o.localPosition;
        }

        public int childCount { get { return ChildList.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= ChildList.Count) throw new UnityException("Transform child out of bounds");
            return ChildList[index];
        }

        public IEnumerator GetEnumerator()
        {
            // A copy, so destroying or moving children while iterating is safe.
            return ChildList.ToArray().GetEnumerator();
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (Transform c in t.ChildList)
                {
                    if (c.name == part)
                    {
                        found = c;
                        break;
                    }
                }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; !ReferenceEquals(t, null); t = t._Parent)
            {
                if (ReferenceEquals(t, p)) return true;
            }
            return false;
        }

        public void SetSiblingIndex(int index)
        {
            if (ReferenceEquals(_Parent, null)) return;
            List<Transform> list = _Parent.ChildList;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // Local placement

        public virtual Vector3 localPosition
        {
            get { return _LocalPosition; }
            set { _LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _LocalRotation; }
            set { _LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _LocalScale; }
            set { _LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _LocalRotation.eulerAngles; }
            set { _LocalRotation = Quaternion.Euler(value); }
        }

        // World placement, computed through the hierarchy

        public Vector3 position
        {
            get { return ReferenceEquals(_Parent, null) ? localPosition : _Parent.TransformPoint(localPosition); }
            set { localPosition = ReferenceEquals(_Parent, null) ? value : _Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(_Parent, null) ? _LocalRotation : _Parent.rotation * _LocalRotation; }
            set { _LocalRotation = ReferenceEquals(_Parent, null) ? value : Quaternion.Inverse(_Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (ReferenceEquals(_Parent, null)) return _LocalScale;
                Vector3 ps = _Parent.lossyScale;
                return new Vector3(ps.x * _LocalScale.x, ps.y * _LocalScale.y, ps.z * _LocalScale.z);
            }
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        // Point/direction conversion

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = _LocalScale;
            Vector3 local = localPosition + _LocalRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
            return ReferenceEquals(_Parent, null) ? local : _Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = ReferenceEquals(_Parent, null) ? p : _Parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(_LocalRotation) * (inParent - localPosition);
            Vector3 s = _LocalScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        // Movement

        // Space.Self is the only space the scripts pass.
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            // relativeTo is ignored, so the turn is always about local axes; with Space defined as
            // Self alone, nothing else can be passed.
            _LocalRotation = _LocalRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
    }
}
