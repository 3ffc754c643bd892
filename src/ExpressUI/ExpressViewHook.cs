/*
 * A chainable holder that links an id, an ExpressView and a default transform holder; each setter
 * returns the same instance.
 */
using System;
using UnityEngine;


namespace ExpressUI
{
	public class ExpressViewHook
	{
		public string ViewHookId { get; private set; }
		public ExpressViewHook SetViewHookId(string viewHookId)
		{
			this.ViewHookId = viewHookId;
			return this;
		}



		public ExpressView View { get; private set; }
		public string ViewExpressName { get; private set; }
		public Type ViewType { get; private set; }





		public ExpressViewHook SetView(ExpressView view)
		{
			this.View = view;
			// The name and type are captured at this call, so a later rename of the view is not
			// seen here; a null view clears both.
			this.ViewExpressName = null != view ? view.ExpressName : null;
			this.ViewType = null != view ? view.GetType() : null;

			return this;
		}






		public TransHolder DefTransHolder { get; private set; }
		public ExpressViewHook SetDefTransHolder(TransHolder transHolder)
		{
			this.DefTransHolder = transHolder;
			return this;
		}

		public ExpressViewHook ApplyDefTrans()
		{
			// Does nothing until both a view and a holder are set.
			if (null == this.View || null == this.DefTransHolder)
			{
				return this;
			}

			this.View.transform.SetLocalTransAsHolder(DefTransHolder);

			return this;
		}

	}
}
