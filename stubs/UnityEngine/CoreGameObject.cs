// Stand-in for Unity's UnityEngine.GameObject (the engine is not rebuilt): components, activation, find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        private Transform _Transform;
        private bool _bActiveSelf = true;
        // The activation state the components were last told about (Awake/OnEnable/OnDisable).
        internal bool _bActiveApplied;
        // A registered prefab: kept out of the scene (no messages, not found), only cloned.
        internal bool _bAsset;

        public GameObject(string name) : this(name, true)
        {
            UpdateActiveState();
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            UpdateActiveState();
            if (components == null) return;
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        // Used by the cloner: a game object with a Transform, registered, with no activation yet.
        internal GameObject(string name, bool bRegister)
        {
            this.name = name;
            _Transform = new Transform();
            _Transform.AttachTo(this);
            ComponentList.Add(_Transform);
            if (bRegister) PlayerLoop.Register(this);
        }

        public Transform transform { get { return _Transform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any int is stored here, whereas Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity's setter throws UnityException for a
        /// tag that is not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return _bActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (_bDestroyed || _bAsset || !_bActiveSelf) return false;
                Transform p = _Transform.parent;
                return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string compare, so an undefined tag just gives false, whereas
            // Unity's CompareTag logs an error for a tag that is not defined.
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_bActiveSelf == value) return;
            _bActiveSelf = value;
            UpdateActiveState();
        }

        internal void SetActiveSelfRaw(bool value)
        {
            _bActiveSelf = value;
        }

        // Tells this object and its children about a change of activeInHierarchy.
        internal void UpdateActiveState()
        {
            if (_bDestroyed) return;
            bool bNow = activeInHierarchy;
            if (bNow != _bActiveApplied)
            {
                _bActiveApplied = bNow;
                foreach (Component c in ComponentList.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || b._bDestroyed || b.gameObject != this) continue;
                    if (bNow)
                    {
                        b.OnActivated();
                    }
                    else
                    {
                        b.OnDeactivated();
                    }
                    if (_bActiveApplied != bNow) return;
                }
            }
            foreach (Transform child in _Transform.ChildList.ToArray())
            {
                child.gameObject.UpdateActiveState();
            }
        }

        // AddComponent

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return _Transform;
            if (componentType == typeof(RectTransform))
            {
                return ReplaceTransformWithRect();
            }
            foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent req = (RequireComponent)attr;
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.AttachTo(this);
            ComponentList.Add(c);
            Behaviour b = c as Behaviour;
            if (b != null && _bActiveApplied)
            {
                b.OnActivated();
            }
            return c;
        }

        internal void AddClonedComponent(Component c)
        {
            c.AttachTo(this);
            ComponentList.Add(c);
        }

        internal void RemoveComponent(Component c)
        {
            ComponentList.Remove(c);
        }

        internal RectTransform ReplaceTransformWithRect()
        {
            RectTransform rt = _Transform as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform();
            rt.AttachTo(this);
            rt.TakeOver(_Transform);
            int idx = ComponentList.IndexOf(_Transform);
            ComponentList[idx] = rt;
            _Transform._bDestroyed = true;
            _Transform = rt;
            return rt;
        }

        // GetComponent

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in ComponentList)
            {
                if (!c._bDestroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            CollectOwn(typeof(T), list);
            return list.ToArray();
        }

        private void CollectOwn<T>(Type type, List<T> list)
        {
            foreach (Component c in ComponentList)
            {
                if (!c._bDestroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
            }
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        private Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in _Transform.ChildList)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list);
            return list.ToArray();
        }

        private void CollectInChildren<T>(Type type, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            CollectOwn(type, list);
            foreach (Transform child in _Transform.ChildList)
            {
                child.gameObject.CollectInChildren(type, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        private Component GetComponentInParent(Type type)
        {
            for (Transform t = _Transform; !ReferenceEquals(t, null); t = t.parent)
            {
                GameObject go = t.gameObject;
                if (!go.activeInHierarchy) continue;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = _Transform; !ReferenceEquals(t, null); t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                t.gameObject.CollectOwn(typeof(T), list);
            }
            return list.ToArray();
        }

        // Find

        // Finds an active game object by name, or by a path "root/child/..." as Unity does.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name;
            bool bRooted = path.StartsWith("/");
            if (bRooted) path = path.Substring(1);
            int slash = path.IndexOf('/');
            foreach (GameObject go in PlayerLoop.SnapshotGameObjects())
            {
                if (go._bDestroyed || !go.activeInHierarchy) continue;
                if (slash < 0)
                {
                    if (bRooted && !ReferenceEquals(go.transform.parent, null)) continue;
                    if (go.name == path) return go;
                }
                else
                {
                    if (!ReferenceEquals(go.transform.parent, null) || go.name != path.Substring(0, slash)) continue;
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        // SendMessage: calls the method of that name on every script of this object; with none an error is logged, as in Unity.

        public void SendMessage(string methodName, object value)
        {
            bool bReceived = false;
            // Inactive objects get no messages, as in Unity.
            foreach (Component c in activeInHierarchy ? ComponentList.ToArray() : new Component[0])
            {
                if (!(c is MonoBehaviour) || c._bDestroyed) continue;
                MethodInfo m = MessageCache.FindForValue(c.GetType(), methodName, value);
                if (m == null) continue;
                bReceived = true;
                MessageCache.Invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            if (!bReceived)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Takes a registered prefab and its children out of the scene.
        internal void MakeAsset()
        {
            foreach (Transform child in _Transform.ChildList)
            {
                child.gameObject.MakeAsset();
            }
            _bAsset = true;
            PlayerLoop.Unregister(this);
            UpdateActiveState();
        }

        // Destroy: children first are taken down with their parent.

        internal override void DestroyNow()
        {
            if (_bDestroyed) return;
            bool bWasActive = _bActiveApplied;
            // OnDisable for the whole subtree while it is still attached, then OnDestroy.
            if (bWasActive)
            {
                _bActiveSelf = false;
                UpdateActiveState();
            }
            DestroyTree();
            _Transform.DetachFromParentRaw();
        }

        private void DestroyTree()
        {
            foreach (Transform child in _Transform.ChildList.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component c in ComponentList.ToArray())
            {
                c.DestroyAsPartOfObject();
            }
            _bDestroyed = true;
            PlayerLoop.Unregister(this);
        }
    }
}
