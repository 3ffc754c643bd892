// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (the engine is not rebuilt).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _GameObject;

        internal virtual void AttachTo(GameObject go)
        {
            _GameObject = go;
        }

        public GameObject gameObject { get { return _GameObject; } }

        public Transform transform { get { return ReferenceEquals(_GameObject, null) ? null : _GameObject.transform; } }

        internal override string GetNameInternal()
        {
            return ReferenceEquals(_GameObject, null) ? base.GetNameInternal() : _GameObject.name;
        }

        internal override void SetNameInternal(string value)
        {
            if (ReferenceEquals(_GameObject, null)) base.SetNameInternal(value);
            else _GameObject.name = value;
        }

        public string tag
        {
            get { return _GameObject.tag; }
            set { _GameObject.tag = value; }
        }

        public bool CompareTag(string tag) { return _GameObject.CompareTag(tag); }

        public T GetComponent<T>() { return _GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _GameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return _GameObject.GetComponentsInParent<T>(includeInactive); }

        internal override void DestroyNow()
        {
            if (_bDestroyed) return;
            if (this is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead.");
                return;
            }
            DestroyAsPartOfObject();
            if (!ReferenceEquals(_GameObject, null)) _GameObject.RemoveComponent(this);
        }

        // OnDestroy for a script that ran Awake; the component is then dead.
        internal virtual void DestroyAsPartOfObject()
        {
            _bDestroyed = true;
        }
    }

    public class Behaviour : Component
    {
        private bool _bEnabled = true;
        internal bool _bAwoken;
        internal bool _bOnEnableCalled;
        internal bool _bStarted;

        public bool enabled
        {
            get { return _bEnabled; }
            set
            {
                if (_bEnabled == value) return;
                _bEnabled = value;
                if (_bDestroyed || !_bAwoken || ReferenceEquals(gameObject, null) || !gameObject._bActiveApplied) return;
                if (value) CallOnEnable();
                else CallOnDisable();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return !_bDestroyed && _bEnabled && !ReferenceEquals(gameObject, null) && gameObject.activeInHierarchy; }
        }

        internal void SetEnabledRaw(bool value) { _bEnabled = value; }

        // The object became active in the hierarchy (or this component was added to an active object).
        internal void OnActivated()
        {
            if (_bDestroyed) return;
            if (!_bAwoken)
            {
                _bAwoken = true;
                PlayerLoop.SendLifecycle(this, "Awake");
                if (_bDestroyed || !gameObject._bActiveApplied) return;
            }
            if (_bEnabled) CallOnEnable();
        }

        internal void OnDeactivated()
        {
            if (_bOnEnableCalled) CallOnDisable();
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null) PlayerLoop.StopCoroutinesOf(mb);
        }

        private void CallOnEnable()
        {
            if (_bOnEnableCalled) return;
            _bOnEnableCalled = true;
            PlayerLoop.SendLifecycle(this, "OnEnable");
        }

        private void CallOnDisable()
        {
            if (!_bOnEnableCalled) return;
            _bOnEnableCalled = false;
            PlayerLoop.SendLifecycle(this, "OnDisable");
        }

        internal override void DestroyAsPartOfObject()
        {
            if (_bDestroyed) return;
            if (_bOnEnableCalled) CallOnDisable();
            if (_bAwoken) PlayerLoop.SendLifecycle(this, "OnDestroy");
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null) PlayerLoop.StopCoroutinesOf(mb);
            base.DestroyAsPartOfObject();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (_bDestroyed || ReferenceEquals(gameObject, null) || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.StopCoroutine(routine);
        }

        // In Unity this stops only coroutines started by name; the scripts start none by name, so nothing stops.
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutinesOf(this);
        }
    }
}
