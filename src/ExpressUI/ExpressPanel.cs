/*
 * Base for panels that mount child panels. A panel instantiates a sub-panel prefab under a
 * transform, records it, and can later find it again by name or by type. Initialization from
 * ExpressView is forwarded to the abstract Init, while the load and cache hooks do nothing here.
 * Panels also keep a list of tween wrappers that can be completed or killed together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace ExpressUI
{
    public abstract class ExpressPanel : ExpressView
    {
        protected List<ExpressPanel> _MountedPanelList = new List<ExpressPanel>();
        public List<TweenWarpper> TweenList = new List<TweenWarpper>();

        protected override void ExpressViewSubClassInit(ExpressViewInitInfo initInfo)
        {
            Init(initInfo);
        }

        protected abstract void Init(ExpressViewInitInfo initInfo);

        #region ExpressViewSubClassLoad/Cache
        protected override void ExpressViewSubClassLoad(ExpressViewLoadInfo loadInfo)
        {
        }

        protected override void ExpressViewSubClassCache()
        {
        }
        #endregion

        #region Mount SubPanel

        /// <summary>
        /// Returns the first registered panel, in registration order, whose IsExpressNameEqual
        /// matches, or null if none does.
        /// </summary>
        public ExpressPanel GetMountedPanelByName(string panelName)
        {
            foreach (ExpressPanel ep in _MountedPanelList)
            {
                if (ep.IsExpressNameEqual(panelName))
                {
                    return ep;
                }
            }
            return null;
        }


        public ExpressPanel GetMountedPanelByType(Type panelType)
        {
            if (panelType == null)
            {
                return null;
            }
            return GetMountedPanelByTypeName(panelType.Name);
        }

        /// <summary>
        /// Compares only the runtime type's short Name, so the namespace is ignored and a subclass
        /// does not match its base type's name.
        /// </summary>
        public ExpressPanel GetMountedPanelByTypeName(string panelTypeName)
        {
            foreach (ExpressPanel ep in _MountedPanelList)
            {
                if (ep.GetType().Name == panelTypeName)
                {
                    return ep;
                }
            }
            return null;
        }

        protected void RegisterMountedPanel(ExpressPanel panel)
        {
            _MountedPanelList.Add(panel);
        }

        protected ExpressPanel InstantiateSubPanel(Transform parentTrans, string prefabPath, ExpressViewInitInfo initInfo, string name = null)
        {
            // A failed load is reported here, and the null prefab then makes the overload report
            // again and return null.
            GameObject prefab = Resources.Load<GameObject>(prefabPath);
            if (prefab == null)
            {
                BelnoRex.LogError(" MountPanel can not load prefab from path : " + prefabPath);
            }
            return InstantiateSubPanel(parentTrans, prefab, initInfo, name);
        }

        protected ExpressPanel InstantiateSubPanel(Transform parentTrans, GameObject prefab, ExpressViewInitInfo initInfo, string name = null)
        {
            bool bFailed = false;
            // Every check runs before returning, so all missing inputs are reported at once;
            // Unity's object comparison makes this == null also true for a destroyed panel.
            if (this == null)
            {
                BelnoRex.LogError(" MountPanel owner is null.");
                bFailed = true;
            }

            if (parentTrans == null)
            {
                BelnoRex.LogError(" MountPanel parentTrans is null.");
                bFailed = true;
            }

            if (prefab == null)
            {
                BelnoRex.LogError(" MountPanel prefab is null.");
                bFailed = true;
            }

            if (bFailed)
            {
                BelnoRex.LogError(" MountPanel failed.");
                return null;
            }

            GameObject go = GameObject.Instantiate(prefab, parentTrans);
            // The ExpressPanel must sit on the prefab's root object, because only that object is
            // searched.
            ExpressPanel panel = go.GetComponent<ExpressPanel>();
            if (panel == null)
            {
                BelnoRex.LogError(" MountPanel instantiate a game object with no ExpressPanel component.");
                return null;
            }

            // The name is set before registration and InternalInit, so both already see it.
            if (!string.IsNullOrEmpty(name))
            {
                panel.name = name;
            }

            // The panel is registered before InternalInit, so the lookups above can already find
            // it while it initializes.
            RegisterMountedPanel(panel);
            panel.InternalInit(initInfo);

            return panel;
        }


        #endregion


        #region Tween
        public void RegisterTween(TweenWarpper tween)
        {
            // The public list may have been set to null, so it is recreated before adding.
            if (null == TweenList)
            {
                TweenList = new List<TweenWarpper>();
            }
            TweenList.Add(tween);
        }

        public void RegisteredTweenComplete(bool withCallback)
        {
            if (null == TweenList)
            {
                return;
            }
            // The count is read once, so tweens added during completion callbacks are not
            // completed in this pass; unlike abort, this keeps the list.
            for (int count = TweenList.Count, i = 0; i < count; i++)
            {
                if (TweenList[i] != null)
                {
                   TweenList[i].Complete(withCallback);
                }
            }
        }

        public void RegisteredTweenAbort()
        {
            if (null == TweenList)
            {
                return;
            }

            for (int count = TweenList.Count, i = 0; i < count; i++)
            {
                if (TweenList[i] != null)
                {
                    // Each tween is killed without completing, and the list is then cleared.
                    TweenList[i].Abort(AbortMethod.JustKill);
                }
            }
            TweenList.Clear();
        }
        #endregion
    }
}
