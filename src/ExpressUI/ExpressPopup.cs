/*
 * Base for popups that can lock their owner view. On load the popup adds its ExpressName as a
 * reason on OwnerView, and on cache it removes that reason. Subclasses set the block flags, and
 * initialization is forwarded to the abstract Init.
 */
using ExpressFramework;
using UnityEngine;

namespace ExpressUI
{
    public abstract class ExpressPopup : ExpressView
    {
        protected override void ExpressViewSubClassInit(ExpressViewInitInfo initInfo)
        {
            Init(initInfo);
        }

        protected abstract void Init(ExpressViewInitInfo initInfo);

        protected override void ExpressViewSubClassLoad(ExpressViewLoadInfo loadInfo)
        {
            if (OwnerView != null && bBlockOwner)
            {
                OwnerView.AddUninteractableResaon(ExpressName);
            }
        }

        protected override void ExpressViewSubClassCache()
        {
            // Removal uses the same name and conditions as loading, so OwnerView and bBlockOwner
            // must not change between the two or the reason stays on the owner.
            if (OwnerView != null && bBlockOwner)
            {
                OwnerView.RemoveUninteractableResaon(ExpressName);
            }
        }

        public bool bIgnoreUIOpenClose
        {
            get;
            protected set;
        }

        public bool bBlockCloseUI
        {
            get;
            protected set;
        }

        public ExpressView OwnerView
        {
            get;
            set;
        }

        public bool bBlockOwner
        {
            get;
            protected set;
        }

        public bool bBlockPanel
        {
            get;
            protected set;
        }

        public bool bBlockAllUI
        {
            get;
            protected set;
        }

        public void ReleaseBlockAllUIImmediately()
        {

        }
    }
}
