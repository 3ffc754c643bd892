/*
 * Controls the HUD reticle for the VR panel: it is shown on load and before each content begins,
 * and hidden when the panel is cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExperienceVRPanel : UIVRPanel
{
	/// <summary>
	/// This panel has no canvas group, so it always returns null.
	/// </summary>
	public override CanvasGroup MainRootCanvasGroup
	{
		get
		{
			return null;
		}
	}

	#region Override
	protected override void InternalInit()
	{
	}

	protected override void InternalLoad()
	{
		base.InternalLoad();
        HUDCanvas.Instance.SetReticleActive(true);
	}

	protected override void InternalCache()
	{
		base.InternalCache();

        HUDCanvas.Instance.SetReticleActive(false);
	}

	public override void OnPlayingBegin()
	{
	}

	public override void OnPlayingBeforeBegin()
	{
        // Each content shows the reticle before it begins, also when this panel stays loaded.
        HUDCanvas.Instance.SetReticleActive(true);
	}

	public override void OnBeforeBackToNative()
	{
	}

	public override void PanelUpdate()
	{
	}

	public override void PanelLateUpdate()
	{
	}
	#endregion Override
}
