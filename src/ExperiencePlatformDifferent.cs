using UnityEngine;
public static class ExperiencePlatformDifferent
{
	/// <summary>
	/// convert from web scale to MR scale.
	/// </summary>
	public const float EXPERIENCE_WEB_IMAGE_CONVERT_SCALE = 240;

	/// <summary>
	/// convert from web scale to MR scale.
	/// </summary>
	public const float EXPERIENCE_WEB_TEXT_CONVERT_SCALE = 240F;

	/// <summary>
	/// make small, to fix some mobile parse problem.
	/// from 49 to 20
	/// </summary>
	public const int EXPERIENCE_LABEL_TEXT_SIZE = 20;

	/// <summary>
	/// default canvas distance, the same as tile viewer.
	/// </summary>
	public const float EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE = 450F;
	/// <summary>
	/// A GraphicRaycaster is added only in the editor and on IphoneVR; nothing happens for a null
	/// object.
	/// </summary>
	public static void AddGraphicRaycaster(GameObject targetObject)
	{
		if (targetObject != null)
		{
			if (VRPlatformSelector.Instance.Platform == EVRPlatform.Editor
				|| VRPlatformSelector.Instance.Platform == EVRPlatform.IphoneVR)
			{
				targetObject.GetAddComponent<UnityEngine.UI.GraphicRaycaster>();
			}
		}
	}
}
