/*
 * Tracks UI popups in three lists: every popup registered through it, the ones currently opened,
 * and a stack of block-all popups. Popups are shown through DefPopup or DefPopupWithTween and
 * hidden through DefClose or DefCloseWithTween, which call the popup's load/open or cache/close
 * steps and keep the opened list in step. The tweened variants fade alpha and add uninteractable
 * reasons that block input while the fade runs. Init must run before any method that touches the
 * registered or opened lists, because only the block-all list is created together with the object.
 */
namespace ExpressUI
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;
    using UnityEngine.Events;
    using DG.Tweening;

    public class PopupManager : ExpressPopup
    {
        private List<ExpressPopup> _PopupList;
        private List<ExpressPopup> _OpenedPopupList;
        /// <summary>
        /// Used as a stack: CloseLastBlockAllPopup takes the most recently added entry first.
        /// </summary>
        private List<ExpressPopup> _BlockAllUIPopupList = new List<ExpressPopup>();

        public PopupManager()
        {

        }

        protected override void Init(ExpressViewInitInfo initInfo)
        {
            _PopupList = new List<ExpressPopup>();
            _OpenedPopupList = new List<ExpressPopup>();
            MessageHubModule.Register(this, "ContentPlayerModule_OnBeforeContentBeginPlay", HandleOnContentBeginPlayMessage);
            MessageHubModule.Register(this, "ContentPlayerModule_OnVideoEnd", HandleOnVideoEndMessage);
        }

        private void HandleOnContentBeginPlayMessage(object obj)
        {
        }

        private void HandleOnVideoEndMessage()
        {
        }

        /// <summary>
        /// Runs the manager's own init and then load steps with no init or load info.
        /// </summary>
        public void StartExpress()
        {
            InternalInit(null);
            InternalLoad(null, false);
        }

        /// <summary>
        /// The caller drives this; cached popups and those not implementing IExpressViewUpdate are
        /// skipped.
        /// </summary>
        public void PopupManagerUpdate()
        {
            for (var i = 0; i < _PopupList.Count; i++)
            {
                var popup = _PopupList[i];
                if (!popup.bCached && popup is IExpressViewUpdate)
                {
                    ((IExpressViewUpdate)popup).ViewUpdate();
                }
            }
        }

        protected override void OnCache()
        {
        }

        protected override void OnLoad(ExpressViewLoadInfo loadInfo)
        {
            
        }

        /// <summary>
        /// Closes rather than caches, and leaves each popup in the opened list, so a later
        /// OpenPopup call can bring back the same set.
        /// </summary>
        public void ClosePopup()
        {
            for(var i=0; i<_OpenedPopupList.Count; i++)
            {
                var popup = _OpenedPopupList[i];
                if (popup.bIgnoreUIOpenClose) continue;
                DefCloseWithTween(popup, false, false);
            }
        }

        /// <summary>
        /// Uses InternalOpen instead of a reload, and does not re-add popups to the opened list
        /// because they never left it.
        /// </summary>
        public void OpenPopup()
        {
            for (var i = 0; i < _OpenedPopupList.Count; i++)
            {
                var popup = _OpenedPopupList[i];
                if (popup.bIgnoreUIOpenClose) continue;
                DefPopupWithTween(popup, false, null, false);
            }
        }

        /// <summary>
        /// A popup whose ExpressName equals the reason is skipped, so the popup that raised the
        /// reason stays interactive while all others are blocked. Those currently in stable show
        /// are dimmed to half alpha.
        /// </summary>
        internal void AddUninteractableReasonToAllPopup(string reason)
        {
            for (var i = 0; i < _PopupList.Count; i++)
            {
                var popup = _PopupList[i];
                if (popup != null)
                {
                    if (reason != popup.ExpressName)
                    {
                        popup.AddUninteractableResaon(reason);
                        if (popup.bStableShow)
                            popup.StartAlphaTween(0.5f, true, null);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the add step, no popup is excluded here, and every popup in stable show fades
        /// back to full alpha.
        /// </summary>
        internal void RemoveUninteractableReasonToAllPopup(string reason)
        {
            for (var i = 0; i < _PopupList.Count; i++)
            {
                var popup = _PopupList[i];
                if (popup != null)
                {
                    popup.RemoveUninteractableResaon(reason);
                    if (popup.bStableShow)
                        popup.StartAlphaTween(1f, true, null);
                }
            }
        }

        internal bool HasBlockAllPopup()
        {
            return _BlockAllUIPopupList.Count != 0;
        }

        /// <summary>
        /// Any popup added here becomes the target of the next CloseLastBlockAllPopup call until a
        /// newer one is added or it is removed.
        /// </summary>
        internal void LoadBlockAllPopup(ExpressPopup popup)
        {
            _BlockAllUIPopupList.AddIfNotContain(popup);
        }

        internal void RemoveBlockAllPopup(ExpressPopup popup)
        {
            _BlockAllUIPopupList.Remove(popup);
        }

        /// <summary>
        /// Does nothing when the stack is empty. The popup leaves the block-all list immediately,
        /// before its fade-out tween finishes; it is cached and dropped from the opened list only
        /// when the tween completes.
        /// </summary>
        internal void CloseLastBlockAllPopup()
        {
            if (_BlockAllUIPopupList.Count == 0) return;
            var popup = _BlockAllUIPopupList[_BlockAllUIPopupList.Count - 1];
            DefCloseWithTween(popup, true, true);
            RemoveBlockAllPopup(popup);
        }

        /// <summary>
        /// Only popups added here appear in lookups, updates and the all-popup interactability
        /// calls.
        /// </summary>
        protected void RegisterPopup(ExpressPopup popup)
        {
            _PopupList.Add(popup);
        }

        /// <summary>
        /// A failed load is logged, but the call still goes to the prefab overload, which logs the
        /// null prefab again and returns null.
        /// </summary>
        protected ExpressPopup InstantiatePopup(Transform parentTrans, string prefabPath, ExpressViewInitInfo initInfo, string name = null)
        {
            var prefab = Resources.Load<GameObject>(prefabPath);
            if(prefab == null)
            {
                BelnoRex.LogError(" Popup can not load prefab from path : " + prefabPath);
            }
            return InstantiatePopup(parentTrans, prefab, initInfo, name);
        }

        protected ExpressPopup InstantiatePopup(Transform parentTrans, GameObject prefab, ExpressViewInitInfo initInfo, string name = null)
        {
            // All three checks run before returning, so every problem is logged in one call rather
            // than just the first.
            var bInvalid = false;
            // Relies on Unity's overloaded equality, which treats a destroyed object as null.
            if (this == null)
            {
                BelnoRex.LogError(" Popup owner is null.");
                bInvalid = true;
            }

            if (parentTrans == null)
            {
                BelnoRex.LogError(" Popup parentTrans is null.");
                bInvalid = true;
            }

            if (prefab == null)
            {
                BelnoRex.LogError(" Popup prefab is null.");
                bInvalid = true;
            }

            if (bInvalid)
            {
                BelnoRex.LogError(" Popup failed.");
                return null;
            }

            // Returns null when the prefab's root has no ExpressPopup component.
            var popup = GameObject.Instantiate(prefab, parentTrans).GetComponent<ExpressPopup>();
            if (popup == null)
            {
                BelnoRex.LogError(" Popup instantiate a game object with no ExpressPanel component.");
                return null;
            }

            if (!string.IsNullOrEmpty(name))
            {
                popup.name = name;
            }
            // The popup is named and registered before its InternalInit runs, so it can already be
            // found by lookups during its own initialisation.
            RegisterPopup(popup);
            popup.InternalInit(initInfo);
            return popup;
        }

        public T GetPopupByType<T>() where T : ExpressPopup
        {
            return GetPopupByType(typeof(T)) as T;
        }

        /// <summary>
        /// Compares the type's Name against each popup's ExpressName, not against its runtime type.
        /// For example, typeof(T).Name of "ShopPopup" finds the popup whose ExpressName matches
        /// "ShopPopup".
        /// </summary>
        public ExpressPopup GetPopupByType(Type panelType)
        {
            if (panelType == null)
            {
                return null;
            }
            return GetPopupByExpressName(panelType.Name);
        }

        /// <summary>
        /// Returns the first registered match in registration order, or null when none matches.
        /// </summary>
        public ExpressPopup GetPopupByExpressName(string panelName)
        {
            for(var i=0; i<_PopupList.Count; i++)
            {
                if(_PopupList[i].IsExpressNameEqual(panelName))
                {
                    return _PopupList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike GetPopupByType, this matches the runtime type name of each registered popup.
        /// </summary>
        public ExpressPopup GetPopupByTypeName(string panelTypeName)
        {
            for (var i = 0; i < _PopupList.Count; i++)
            {
                if (_PopupList[i].GetType().Name == panelTypeName)
                {
                    return _PopupList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Ignores a popup already in the list, so the opened list holds no duplicates.
        /// </summary>
        public void AddOpenedPopup(ExpressPopup popup)
        {
            if(_OpenedPopupList.Contains(popup))
            {
                return;
            }
            _OpenedPopupList.Add(popup);
        }

        public void RemoveOpenedPopup(ExpressPopup popup)
        {
            if(!_OpenedPopupList.Contains(popup))
            {
                return;
            }
            _OpenedPopupList.Remove(popup);
        }

        public T DefPopup<T>(string popupExpressName = null, bool bLoadOrOpen = true, ExpressViewInitInfo initInfo = null, ExpressViewLoadInfo loadInfo = null, bool bAddInOpenedList = true) where T : ExpressPopup
        {
            return null;
        }

        /// <summary>
        /// When bLoadOrOpen is false the popup is opened as-is and loadInfo is ignored.
        /// </summary>
        public ExpressPopup DefPopup(ExpressPopup popup, bool bLoadOrOpen = true, ExpressViewLoadInfo loadInfo = null, bool bAddInOpenedList = true)
        {
            if (popup == null) return null;

            if (bLoadOrOpen)
            {
                popup.InternalLoad(loadInfo, false);
            }
            else
            {
                popup.InternalOpen();
            }

            if (bAddInOpenedList)
            {
                AddOpenedPopup(popup);
            }

            return popup;
        }

        public T DefPopupWithTween<T>(string popupExpressName = null, bool bLoadOrOpen = true, ExpressViewInitInfo initInfo = null, ExpressViewLoadInfo loadInfo = null, bool bAddInOpenedList = true) where T : ExpressPopup
        {
            return null;
        }

        public ExpressPopup DefPopupWithTween(ExpressPopup popup, bool bLoadOrOpen = true, ExpressViewLoadInfo loadInfo = null, bool bAddInOpenedList = true)
        {
            if (popup == null)
            {
                return null;
            }
            if (bLoadOrOpen)
            {
                popup.InternalLoad(loadInfo, false);
            }
            else
            {
                popup.InternalOpen();
            }
            if (bAddInOpenedList)
            {
                AddOpenedPopup(popup);
            }
            // The reason is added to the manager itself, not to the popup, so the manager is
            // marked uninteractable until the fade-in ends.
            string popupBlockReason = GetViewTweenUninteractableReason(popup.ExpressName);
            AddUninteractableResaon(popupBlockReason);
            // Alpha starts at zero so the popup stays invisible during the five-frame wait before
            // the fade-in starts.
            popup.Alpha = 0f;
            // The wait coroutine runs on the App singleton rather than on the manager or the
            // popup.
            VeerYeast.MonoSingleton<App>.Instance.StartCoroutine(CoroutineUtils.WaitForFrame(5, delegate
            {
                // Both callbacks passed to StartAlphaTween remove the same reason, so the
                // manager's block is lifted by whichever of them runs.
                popup.StartAlphaTween(1f, false, delegate
                {
                    RemoveUninteractableResaon(popupBlockReason);
                }, delegate
                {
                    RemoveUninteractableResaon(popupBlockReason);
                });
            }));
            return popup;
        }

        /// <summary>
        /// With no name given, the popup is found by T's runtime type name; the result is null when
        /// no popup is found or when it is not a T.
        /// </summary>
        public T DefClose<T>(string popupExpressName = null, bool bCacheOrClose = true, bool bRemoveFromOpenedList = true) where T : ExpressPopup
        {
            ExpressPopup popup = null;
            if (popupExpressName != null)
            {
                popup = GetPopupByExpressName(popupExpressName);
            }
            else
            {
                popup = GetPopupByTypeName(typeof(T).Name);
            }
            return DefClose(popup, bCacheOrClose, bRemoveFromOpenedList) as T;
        }

        /// <summary>
        /// bCacheOrClose true caches the popup through InternalCache; false calls InternalClose.
        /// </summary>
        public ExpressPopup DefClose(ExpressPopup popup, bool bCacheOrClose = true, bool bRemoveFromOpenedList = true)
        {
            if (popup == null)
                return null;

            if (bCacheOrClose)
            {
                popup.InternalCache();
            }
            else
            {
                popup.InternalClose();
            }

            if (bRemoveFromOpenedList)
                RemoveOpenedPopup(popup);

            return popup;
        }

        public T DefCloseWithTween<T>(string popupExpressName = null, bool bCacheOrClose = true, bool bRemoveFromOpenedList = true) where T : ExpressPopup
        {
            ExpressPopup popup = null;
            if (popupExpressName != null)
            {
                popup = GetPopupByExpressName(popupExpressName);
            }
            else
            {
                popup = GetPopupByTypeName(typeof(T).Name);
            }
            return DefCloseWithTween(popup, bCacheOrClose, bRemoveFromOpenedList) as T;
        }

        /// <summary>
        /// The popup stays in the opened list and is only cached or closed once the fade to zero
        /// alpha completes. It is marked uninteractable with the simple reason so it takes no input
        /// while fading.
        /// </summary>
        public ExpressPopup DefCloseWithTween(ExpressPopup popup, bool bCacheOrClose = true, bool bRemoveFromOpenedList = true)
        {
            if (popup == null)
            {
                return null;
            }
            popup.AddUninteractableResaon(UNINTERACTABLE_REASON_SIMPLE);
            popup.StartAlphaTween(0f, false, delegate
            {
                if (bCacheOrClose)
                {
                    popup.InternalCache();
                }
                else
                {
                    popup.InternalClose();
                }
                if (bRemoveFromOpenedList)
                {
                    RemoveOpenedPopup(popup);
                }
            });
            return popup;
        }
    }

}
