/*
 * Base class for pooled UI panels that switch between a hidden cached state and a shown state.
 * InternalInit runs once and leaves the view cached, meaning inactive and not interactable.
 * InternalLoad or InternalOpen leave the cached state, and InternalCache or InternalClose return
 * to it. Each of these is guarded by bCached, so a repeated call does nothing. One CanvasGroup
 * carries the alpha, which StartAlphaTween animates, and the input flags, which stay off while any
 * reason string is registered.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;


namespace ExpressUI
{
	public abstract class ExpressView : MonoBehaviour
	{
		public bool bInited { get; private set; }
		public void InternalInit(ExpressViewInitInfo initInfo)
		{
			// The guard makes init run once per instance; later calls return without binding
			// buttons again.
			if (true == bInited)
			{
				return;
			}
			bInited = true;

			this.gameObject.name = "_auto_" + this.GetType().Name;

			if (VRPlatformModule.Platform == EVRPlatform.Editor)
			{
				this.gameObject.AddComponent<GraphicRaycaster>();
			}

			ExpressUIUtils.MonoBehaviourBtnsBindFunction(this, true);

			ExpressUIUtils.MonoBehaviourTextLocalization(this);

			// Runs after button binding and text localization, so the subclass sees both applied;
			// the cache step that follows leaves the view hidden and non-interactable.
			ExpressViewSubClassInit(initInfo);

			InternalCacheOnInternalInit();
		}




		private TweenWarpper _AlphaTween;
		private DG.Tweening.TweenCallback _AlphaTweenCompleteCallback;
		private DG.Tweening.TweenCallback _AlphaTweenKillCallback;
		/// <summary>
		/// A running alpha tween is aborted first. If useLastCallback is set and a tween was
		/// interrupted, the new tween reuses the completion callback stored by the earlier call and
		/// ignores finishedCallback; otherwise finishedCallback is stored and used. The kill
		/// callback is replaced on every call, and the duration is fixed at 0.3 seconds.
		/// </summary>
		public TweenWarpper StartAlphaTween(float target, bool useLastCallback, DG.Tweening.TweenCallback finishedCallback, DG.Tweening.TweenCallback killCallback = null)
		{
			bool bInAlphaTween = null != _AlphaTween && null != _AlphaTween.Tween && _AlphaTween.Tween.IsPlaying();
			if (true == bInAlphaTween)
			{
				_AlphaTween.Abort(AbortMethod.JustKill);
			}

			_AlphaTween = ExpressUIUtils.DefaultViewAlphaTween(this, Alpha, target, 0.3f);
			if (true == useLastCallback && false != bInAlphaTween)
			{
				_AlphaTween.Tween.OnComplete(_AlphaTweenCompleteCallback);
			}
			else
			{
				_AlphaTweenCompleteCallback = finishedCallback;
				_AlphaTween.Tween.OnComplete(finishedCallback);
			}
			_AlphaTweenKillCallback = killCallback;
			_AlphaTween.Tween.OnKill(killCallback);
			return _AlphaTween;
		}



		protected ExpressViewLoadInfo _LastLoadInfo;
		protected ExpressViewLoadInfo _CurrentLoadInfo;
		public bool bActive { get; set; }
		public void SetCurrentLoadInfo(ExpressViewLoadInfo loadInfo)
		{
			_CurrentLoadInfo = loadInfo;
		}
		public bool bCached { get; protected set; }
		public bool bStableShow { get; protected set; }
		/// <summary>
		/// Works only from the cached state. On a go-back load, OnGoBackLoad picks the info instead
		/// of loadInfo, and whatever ends up in _CurrentLoadInfo becomes _LastLoadInfo.
		/// </summary>
		public void InternalLoad(ExpressViewLoadInfo loadInfo, bool bGoBackLoad = false)
		{
			if (false == bCached)
			{
				return;
			}
			bCached = false;
			_CurrentLoadInfo = loadInfo;

			if (null != _AlphaTween)
			{
				_AlphaTween.Abort(AbortMethod.JustKill);
			}

			this.gameObject.SetActive(true);

			// Resets alpha and scale because an aborted tween may have left them partway through.
			Alpha = 1;
			this.transform.localScale = Vector3.one;

			// Only this reason is removed, so input stays off while any other reason is still
			// registered.
			RemoveUninteractableResaon(UNINTERACTABLE_REASON_SIMPLE);

			ExpressViewSubClassLoad(loadInfo);
			if (true != bGoBackLoad)
			{
				OnLoad(loadInfo);
			}
			else
			{
				OnGoBackLoad();
			}

			_LastLoadInfo = _CurrentLoadInfo;
		}

		public virtual void OnBeginLoad()
		{
		}
		/// <summary>
		/// Overrides must call the base method to set bStableShow after a load; OnBeginCache clears
		/// it again.
		/// </summary>
		public virtual void OnEndLoad()
		{
			bStableShow = true;
		}
		protected virtual void OnGoBackLoad()
		{
			// By default this replays the previous load: load A, cache, then a go-back load calls
			// OnLoad with A.
			ExpressViewLoadInfo recoverLoadInfo = GetRecoverLoadInfo();
			_CurrentLoadInfo = recoverLoadInfo;
			OnLoad(recoverLoadInfo);
		}
		public virtual ExpressViewLoadInfo GetRecoverLoadInfo()
		{
			return _LastLoadInfo;
		}




		private void InternalCacheOnInternalInit()
		{
			bCached = true;
			bStableShow = false;
			this.gameObject.SetActive(false);
			AddUninteractableResaon(UNINTERACTABLE_REASON_SIMPLE);
		}

		public void InternalCache()
		{
			if (true == bCached)
			{
				return;
			}
			bCached = true;

			if (null != _AlphaTween)
			{
				_AlphaTween.Abort(AbortMethod.JustKill);
			}

			// Subclass cleanup and OnCache run while the object is still active, and it is
			// deactivated only after both return.
			ExpressViewSubClassCache();
			OnCache();
			this.gameObject.SetActive(false);
			AddUninteractableResaon(UNINTERACTABLE_REASON_SIMPLE);
		}

		public virtual void OnBeginCache()
		{
			bStableShow = false;
		}
		public virtual void OnEndCache()
		{
		}


		public void InternalOpen()
		{
			if (false == bCached)
			{
				return;
			}
			bCached = false;

			if (null != _AlphaTween)
			{
				_AlphaTween.Abort(AbortMethod.JustKill);
			}

			this.gameObject.SetActive(true);

			Alpha = 1;
			this.transform.localScale = Vector3.one;

			RemoveUninteractableResaon(UNINTERACTABLE_REASON_SIMPLE);

			OnOpen();
		}
		protected virtual void OnOpen()
		{
		}

		public void InternalClose()
		{
			if (true == bCached)
			{
				return;
			}
			bCached = true;

			if (null != _AlphaTween)
			{
				_AlphaTween.Abort(AbortMethod.JustKill);
			}

			// OnClose runs before deactivation; unlike the cache path, the subclass cache hooks
			// are skipped.
			OnClose();
			this.gameObject.SetActive(false);
			AddUninteractableResaon(UNINTERACTABLE_REASON_SIMPLE);
		}
		protected virtual void OnClose()
		{
		}



		public virtual void PanelDestroy()
		{
			Destroy(this.gameObject);
		}







		protected CanvasGroup _CanvasGroup;
		public const string UNINTERACTABLE_REASON_SIMPLE = "simple";
		private const string _UNINTERACTABLE_REASON_VIEW_TWEEN = "tween_";
		private static int ViewTweenUninteractableReasonId = 0;
		/// <summary>
		/// Each call yields a new reason from a counter shared by all views: sub "fade" gives
		/// "tween_fade_0", then "tween_fade_1".
		/// </summary>
		public static string GetViewTweenUninteractableReason(string sub)
		{
			return _UNINTERACTABLE_REASON_VIEW_TWEEN + sub + "_" + (ViewTweenUninteractableReasonId++);
		}
		private List<string> _UninteractableReason = new List<string>();

		public CanvasGroup CanvasGroup
		{
			get
			{
				if (null == _CanvasGroup)
				{
					_CanvasGroup = this.gameObject.GetAddComponent<CanvasGroup>();
				}
				return _CanvasGroup;
			}
		}
		public float Alpha
		{
			set
			{
				CanvasGroup.alpha = value;
			}
			get
			{
				return CanvasGroup.alpha;
			}
		}
		public void AddUninteractableResaon(string reason)
		{
			_UninteractableReason.AddIfNotContain(reason);
			bPhysicalInteractable = false;
			bBlocksRaycasts = false;
		}
		public void RemoveUninteractableResaon(string reason)
		{
			// List.Remove drops only the first match; input comes back only when the count reaches
			// zero, even if the reason was absent.
			_UninteractableReason.Remove(reason);
			if (0 == _UninteractableReason.Count)
			{
				bPhysicalInteractable = true;
				bBlocksRaycasts = true;
			}
		}

		public bool bPhysicalInteractable
		{
			get
			{
				return CanvasGroup.interactable;
			}
			private set
			{
				CanvasGroup.interactable = value;
			}
		}
		public bool bBlocksRaycasts
		{
			get
			{
				return CanvasGroup.blocksRaycasts;
			}
			private set
			{
				CanvasGroup.blocksRaycasts = value;
			}
		}





		protected string _ExpressName;
		public string ExpressName
		{
			get
			{
				// A name that is unset or empty falls back to the runtime type name.
				return !string.IsNullOrEmpty(_ExpressName) ? _ExpressName : this.GetType().Name;
			}
			set
			{
				_ExpressName = value;
			}
		}
		public bool IsExpressNameEqual(string expressName)
		{
			if (string.IsNullOrEmpty(this.ExpressName) || string.IsNullOrEmpty(expressName))
			{
				return false;
			}
			return this.ExpressName == expressName;
		}




		/// <summary>
		/// These are the subclass hooks: InternalInit calls the init hook, InternalLoad calls
		/// SubClassLoad and then OnLoad, and InternalCache calls SubClassCache and then OnCache.
		/// </summary>
		protected abstract void ExpressViewSubClassInit(ExpressViewInitInfo initInfo);
		protected abstract void ExpressViewSubClassLoad(ExpressViewLoadInfo loadInfo);
		protected abstract void OnLoad(ExpressViewLoadInfo loadInfo);
		protected abstract void ExpressViewSubClassCache();
		protected abstract void OnCache();
	}
}
