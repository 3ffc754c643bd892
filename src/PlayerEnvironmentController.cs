using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using VeerYeast;

/// <summary>
/// Drives the shared materials of the left and right eye spheres: which textures, which channels
/// are blended, how each eye's UV window maps the frame, and the sphere rotation.
/// </summary>
public class PlayerEnvironmentController : Singleton<PlayerEnvironmentController>
{

	#region Properties
	/// <summary>
	/// An empty stereo type means mono; any string not matching the four layouts below is also
	/// treated as mono by SetAsStereoType.
	/// </summary>
	public const string STEREO_TYPE_NOT_3D = "";
	public const string STEREO_TYPE_LEFT_RIGHT = "left_right";
	public const string STEREO_TYPE_RIGHT_LEFT = "right_left";
	public const string STEREO_TYPE_TOP_BOTTOM = "top_bottom";
	public const string STEREO_TYPE_BOTTOM_TOP = "bottom_top";

	private Transform _SphereTransform
	{
		get { return AppHierarchy.Instance.ContentObjectRoot; }
	}
	private GameObject _LeftSphere
	{
		get { return AppHierarchy.Instance.LeftSphere; }
	}
	private GameObject _RightSphere
	{
		get { return AppHierarchy.Instance.RightSphere; }
	}
	private MeshRenderer _LeftSphereRenderer;
	private MeshRenderer _RightSphereRenderer;
	public MeshRenderer LeftSphereRenderer
	{
		get
		{
			if (_LeftSphereRenderer == null)
			{
				// Cached on first use; the sphere objects come from AppHierarchy and are assumed
				// present by then.
				_LeftSphereRenderer = _LeftSphere.GetComponent<MeshRenderer>();
			}
			return _LeftSphereRenderer;
		}
	}
	public MeshRenderer RightSphereRenderer
	{
		get
		{
			if (_RightSphereRenderer == null)
			{
				_RightSphereRenderer = _RightSphere.GetComponent<MeshRenderer>();
			}
			return _RightSphereRenderer;
		}
	}

	private Color _ContentGlobalColor = Color.black;
	public Color ContentGlobalColor
	{
		get { return _ContentGlobalColor; }
		set
		{
			_ContentGlobalColor = value;
			SphereSetColor(value);
			// Content objects are tinted with the same color so they fade together with the
			// sphere.
			ZendeBex.ExperienceCoreAdmin.ExperienceObjectGlobalColor = value;
		}
	}

	private EMaterialBlendChannel _CurrentFromChannel = EMaterialBlendChannel.Unknow;
	public EMaterialBlendChannel CurrentFromChannel
	{
		get { return _CurrentFromChannel; }
		private set
		{
			_CurrentFromChannel = value;
			// The shader reads the channel enum as a float, so the enum's numeric values must stay
			// in step with the shader.
			SphereSetFloat("_From", (float)value);
		}
	}

	private EMaterialBlendChannel _CurrentToChannel = EMaterialBlendChannel.Unknow;
	public EMaterialBlendChannel CurrentToChannel
	{
		get { return _CurrentToChannel; }
		private set
		{
			_CurrentToChannel = value;
			SphereSetFloat("_To", (float)value);
		}
	}

	private float _CurrentBlendValue = 0;
	public float CurrentBlendValue
	{
		get { return _CurrentBlendValue; }
		private set
		{
			_CurrentBlendValue = value;
			SphereSetFloat("_Blend", value);
		}
	}

	/// <summary>
	/// Remembered so SphereTurnOnOffStereo can rebuild the mapping without the media info.
	/// </summary>
	private string _CurrentStereoType = string.Empty;

	private float _CurrentFovx = 360;
	private float _CurrentFovy = 180;

	public Quaternion initOrientation { get; set; }
	#endregion

	#region Public API

	/// <summary>
	/// Images always go through the RGB path; blend 0 shows only the From channel.
	/// </summary>
	public void SetSphereTexture(Texture2D texture, string stereoType = STEREO_TYPE_NOT_3D, int fovx = 360, int fovy = 180)
	{
		SphereSetTexture("_RGB", texture);
		SphereSetFromToBlend(EMaterialBlendChannel.RGB1, EMaterialBlendChannel.RGB2, 0);
		
		SetAsStereoType(stereoType, fovx, fovy);
	}

	public void ResetShpereAsNoInfo()
	{
		ResetCommon();
		initOrientation = Quaternion.identity;
	}

	public void ResetShpereAsVideoInfo(VideoInfo videoInfo, MediaPlayerCtrlBase mediaPlayerCtrl)
	{
		ResetCommon();

		// FFMPEG output is planar YUV and needs the YUV channels; the legacy player supplies a
		// single RGB texture. Any other player type leaves the channels from ResetCommon
		// unchanged.
		if (mediaPlayerCtrl is FFMPEGMediaPlayerCtrl)
		{
			SphereSetFromToBlend(EMaterialBlendChannel.YUV1, EMaterialBlendChannel.YUV2, 0);
			mediaPlayerCtrl.SetShaderTexture(new string[] { "_Y", "_U", "_V" });
		}
		else if (mediaPlayerCtrl is LegacyMediaPlayerCtrl)
		{
			SphereSetFromToBlend(EMaterialBlendChannel.RGB1, EMaterialBlendChannel.RGB2, 0);
			mediaPlayerCtrl.SetShaderTexture(new string[] { "_RGB" });
		}

		int videoFOV_x = videoInfo.horizontal_degree;
		int videoFOV_y = videoInfo.vertical_degree;
		if (videoInfo.is_stereo)
		{
			SetAsStereoType(videoInfo.stereo_type, videoFOV_x, videoFOV_y);
		}
		else
		{
			SetAsStereoType(string.Empty, videoFOV_x, videoFOV_y);
		}

		// Centres a partial panorama in front of the viewer: for fovx 180 the yaw is -90 + 90 = 0
		// plus the initial yaw; for a full 360 it is -90.
		var q = Quaternion.Euler(0, -90f + (360f - _CurrentFovx) / 2 + this.initOrientation.eulerAngles.y, 0);
		SetShpereRotation(q);
	}

	public void ResetShpereAsLocalVideoInfo(LocalVideoInfo localVideoInfo, MediaPlayerCtrlBase mediaPlayerCtrl)
	{
		ResetCommon();

		if (mediaPlayerCtrl is FFMPEGMediaPlayerCtrl)
		{
			SphereSetFromToBlend(EMaterialBlendChannel.YUV1, EMaterialBlendChannel.YUV2, 0);
			mediaPlayerCtrl.SetShaderTexture(new string[] { "_Y", "_U", "_V" });
		}
		else if (mediaPlayerCtrl is LegacyMediaPlayerCtrl)
		{
			SphereSetFromToBlend(EMaterialBlendChannel.RGB1, EMaterialBlendChannel.RGB2, 0);
			mediaPlayerCtrl.SetShaderTexture(new string[] { "_RGB" });
		}

		int videoFOV_x = localVideoInfo.horizontal_degree;
		int videoFOV_y = localVideoInfo.vertical_degree;
		// Local media carries no stereo flag, so its stereo_type is used directly; an empty one
		// gives mono.
		SetAsStereoType(localVideoInfo.stereo_type, videoFOV_x, videoFOV_y);

		var q = Quaternion.Euler(0, -90f + (360f - _CurrentFovx) / 2 + this.initOrientation.eulerAngles.y, 0);
		SetShpereRotation(q);
	}

	public void ResetShpereAsImageInfo(ImageInfo imageInfo)
	{
		ResetCommon();

		SphereSetFromToBlend(EMaterialBlendChannel.RGB1, EMaterialBlendChannel.RGB2, 0);
		int imageFOV_x = imageInfo.horizontal_degree;
		int imageFOV_y = imageInfo.vertical_degree;
		if (imageInfo.is_3d)
		{
			SetAsStereoType(imageInfo.stereo_type, imageFOV_x, imageFOV_y);
		}
		else
		{
			SetAsStereoType(string.Empty, imageFOV_x, imageFOV_y);
		}

		var q = Quaternion.Euler(new Vector3(0, -90f + (360f - _CurrentFovx) / 2 + this.initOrientation.eulerAngles.y, 0));
		SetShpereRotation(q);
	}

	public void ResetShpereAsLocalImageInfo(LocalImageInfo localImageInfo)
	{
		ResetCommon();

		SphereSetFromToBlend(EMaterialBlendChannel.RGB1, EMaterialBlendChannel.RGB2, 0);
		int imageFOV_x = localImageInfo.horizontal_degree;
		int imageFOV_y = localImageInfo.vertical_degree;
		SetAsStereoType(localImageInfo.stereo_type, imageFOV_x, imageFOV_y);

		var q = Quaternion.Euler(new Vector3(0, -90f + (360f - _CurrentFovx) / 2 + this.initOrientation.eulerAngles.y, 0));
		SetShpereRotation(q);
	}

	/// <summary>
	/// Clears every plane of both blend sets so nothing from the previous media shows through
	/// before new textures arrive.
	/// </summary>
	private void ResetCommon()
	{
		SphereSetTexture("_RGB", null);
		SphereSetTexture("_RGB2", null);
		SphereSetTexture("_Y", null);
		SphereSetTexture("_U", null);
		SphereSetTexture("_V", null);
		SphereSetTexture("_Y2", null);
		SphereSetTexture("_U2", null);
		SphereSetTexture("_V2", null);

		SetAsStereoType(string.Empty, 360, 180);
		SetShpereRotation(Quaternion.identity);
		// Mirroring is turned off here and has to be turned on again after the reset if wanted.
		_LeftSphere.GetComponent<SphereMirror>().invert = false;
		_RightSphere.GetComponent<SphereMirror>().invert = false;
	}

	/// <summary>
	/// A fov of zero means "unspecified" and becomes the full range; others are clamped to 1..360
	/// and 1..180 so the scale divisions never divide by zero.
	/// </summary>
	public void SetAsStereoType(string stereoType, float fovx = 360, float fovy = 180)
	{
		if (fovx.EqualZero()) fovx = 360;
		fovx = Mathf.Clamp(fovx, 1f, 360f);

		if (fovy.EqualZero()) fovy = 180;
		fovy = Mathf.Clamp(fovy, 1f, 180f);

		_CurrentStereoType = stereoType;
		_CurrentFovx = fovx;
		_CurrentFovy = fovy;

		if (stereoType == STEREO_TYPE_LEFT_RIGHT)
		{
			// Stretches vertically and centres a partial vertical fov: fovy 90 gives scale 2 and
			// offset 0.5 - 1 = -0.5.
			float offset = 0.5f - 180f / fovy * 0.5f;

			// Side-by-side halves the width, so the horizontal scale uses 180 instead of 360: fovx
			// 360 gives 0.5.
			SphereSetTextureScale("_MainTex", new Vector2(180f / fovx, 180f / fovy));
			SphereSetTextureOffset("_MainTex", new Vector2(0f, offset), new Vector2(0.5f, offset));

			// UMin/UMax/VMin/VMax clip each eye to its half of the frame so the other eye's image
			// cannot bleed in.
			SphereSetFloat("_UMin", 0f, 0.5f);
			SphereSetFloat("_UMax", 0.5f, 1f);
			SphereSetFloat("_VMin", 0, 0f);
			SphereSetFloat("_VMax", 1, 1f);
		}
		else if (stereoType == STEREO_TYPE_RIGHT_LEFT)
		{
			float offset = 0.5f - 180f / fovy * 0.5f;

			SphereSetTextureScale("_MainTex", new Vector2(180f / fovx, 180f / fovy));
			SphereSetTextureOffset("_MainTex", new Vector2(0.5f, offset), new Vector2(0f, offset));

			SphereSetFloat("_UMin", 0.5f, 0f);
			SphereSetFloat("_UMax", 1f, 0.5f);
			SphereSetFloat("_VMin", 0, 0f);
			SphereSetFloat("_VMax", 1, 1f);
		}
		else if (stereoType == STEREO_TYPE_TOP_BOTTOM)
		{
			float offset = 0f;

			// Top/bottom halves the height: for fovy 180 the V scale is 0.5, and the second eye is
			// shifted up by 0.5.
			SphereSetTextureScale("_MainTex", new Vector2(360f / fovx, 180f / fovy / 2));
			SphereSetTextureOffset("_MainTex", new Vector2(offset, 0.25f - 180f / fovy * 0.25f), new Vector2(offset, 0.25f - 180f / fovy * 0.25f + 0.5f));

			SphereSetFloat("_UMin", 0f, 0f);
			SphereSetFloat("_UMax", 1f, 1f);
			SphereSetFloat("_VMin", 0f, 0.5f);
			SphereSetFloat("_VMax", 0.5f, 1f);
		}
		else if (stereoType == STEREO_TYPE_BOTTOM_TOP)
		{
			float offset = 0f;

			SphereSetTextureScale("_MainTex", new Vector2(360f / fovx, 180f / fovy / 2));
			SphereSetTextureOffset("_MainTex", new Vector2(offset, 0.25f - 180f / fovy * 0.25f + 0.5f), new Vector2(offset, 0.25f - 180f / fovy * 0.25f));

			SphereSetFloat("_UMin", 0f, 0f);
			SphereSetFloat("_UMax", 1f, 1f);
			SphereSetFloat("_VMin", 0.5f, 0f);
			SphereSetFloat("_VMax", 1f, 0.5f);
		}
		else
		{
			SphereSetTextureScale("_MainTex", new Vector2(360f / fovx, 180f / fovy));
			SphereSetTextureOffset("_MainTex", new Vector2(0, 0.5f - 180f / fovy * 0.5f));

			SphereSetFloat("_UMin", 0f);
			SphereSetFloat("_UMax", 1f);
			SphereSetFloat("_VMin", 0f);
			SphereSetFloat("_VMax", 1f);
		}
	}

	public void SetShpereRotation(Quaternion q)
	{
		_SphereTransform.localRotation = q;
	}
	#endregion

	#region Material Access API

	public void SphereSetFromToBlend(EMaterialBlendChannel from, EMaterialBlendChannel to, float blend)
	{
		CurrentFromChannel = from;
		CurrentToChannel = to;
		CurrentBlendValue = blend;
	}

	public void SphereTurnOnOffStereo(bool isOn)
	{
		// Mono content has nothing to toggle. The second check adds nothing to IsNullOrEmpty.
		if (string.IsNullOrEmpty(_CurrentStereoType) || _CurrentStereoType == string.Empty) return;

		string stereoType = _CurrentStereoType;
		float fovx = _CurrentFovx;
		float fovy = _CurrentFovy;

		// Stereo off: both eyes get the same half of the frame, so the image looks flat.
		if (isOn == false)
		{
			if (stereoType == STEREO_TYPE_LEFT_RIGHT)
			{
				float offset = 0.5f - 180f / fovy * 0.5f;

				SphereSetTextureScale("_MainTex", new Vector2(180f / fovx, 180f / fovy));
				SphereSetTextureOffset("_MainTex", new Vector2(0f, offset));

				SphereSetFloat("_UMin", 0f);
				SphereSetFloat("_UMax", 0.5f);
				SphereSetFloat("_VMin", 0f);
				SphereSetFloat("_VMax", 1f);
			}
			else if (stereoType == STEREO_TYPE_RIGHT_LEFT)
			{
				float offset = 0.5f - 180f / fovy * 0.5f;

				SphereSetTextureScale("_MainTex", new Vector2(180f / fovx, 180f / fovy));
				SphereSetTextureOffset("_MainTex", new Vector2(0.5f, offset));

				SphereSetFloat("_UMin", 0.5f);
				SphereSetFloat("_UMax", 1f);
				SphereSetFloat("_VMin", 0f);
				SphereSetFloat("_VMax", 1f);
			}
			else if (stereoType == STEREO_TYPE_TOP_BOTTOM)
			{
				float offset = 0f;

				SphereSetTextureScale("_MainTex", new Vector2(360f / fovx, 180f / fovy / 2));
				SphereSetTextureOffset("_MainTex", new Vector2(offset, 0.25f - 180f / fovy * 0.25f));

				SphereSetFloat("_UMin", 0f);
				SphereSetFloat("_UMax", 1f);
				SphereSetFloat("_VMin", 0f);
				SphereSetFloat("_VMax", 0.5f);
			}
			else if (stereoType == STEREO_TYPE_BOTTOM_TOP)
			{
				float offset = 0f;

				SphereSetTextureScale("_MainTex", new Vector2(360f / fovx, 180f / fovy / 2));
				SphereSetTextureOffset("_MainTex", new Vector2(offset, 0.25f - 180f / fovy * 0.25f + 0.5f));

				SphereSetFloat("_UMin", 0f);
				SphereSetFloat("_UMax", 1f);
				SphereSetFloat("_VMin", 0.5f);
				SphereSetFloat("_VMax", 1f);
			}
		}
		else
		{
			if (stereoType == STEREO_TYPE_RIGHT_LEFT)
			{
				float offset = 0.5f - 180f / fovy * 0.5f;

				SphereSetTextureScale("_MainTex", new Vector2(180f / fovx, 180f / fovy));
				SphereSetTextureOffset("_MainTex", new Vector2(0.5f, offset), new Vector2(0f, offset));

				SphereSetFloat("_UMin", 0.5f, 0f);
				SphereSetFloat("_UMax", 1f, 0.5f);
				SphereSetFloat("_VMin", 0, 0f);
				SphereSetFloat("_VMax", 1, 1f);
			}
			else if (stereoType == STEREO_TYPE_LEFT_RIGHT)
			{
				float offset = 0.5f - 180f / fovy * 0.5f;

				SphereSetTextureScale("_MainTex", new Vector2(180f / fovx, 180f / fovy));
				SphereSetTextureOffset("_MainTex", new Vector2(0f, offset), new Vector2(0.5f, offset));

				SphereSetFloat("_UMin", 0f, 0.5f);
				SphereSetFloat("_UMax", 0.5f, 1f);
				SphereSetFloat("_VMin", 0, 0f);
				SphereSetFloat("_VMax", 1, 1f);
			}
			else if (stereoType == STEREO_TYPE_TOP_BOTTOM)
			{
				float offset = 0f;

				SphereSetTextureScale("_MainTex", new Vector2(360f / fovx, 180f / fovy / 2));
				SphereSetTextureOffset("_MainTex", new Vector2(offset, 0.25f - 180f / fovy * 0.25f), new Vector2(offset, 0.25f - 180f / fovy * 0.25f + 0.5f));

				SphereSetFloat("_UMin", 0f, 0f);
				SphereSetFloat("_UMax", 1f, 1f);
				SphereSetFloat("_VMin", 0f, 0.5f);
				SphereSetFloat("_VMax", 0.5f, 1f);
			}
			else if (stereoType == STEREO_TYPE_BOTTOM_TOP)
			{
				float offset = 0f;

				SphereSetTextureScale("_MainTex", new Vector2(360f / fovx, 180f / fovy / 2));
				SphereSetTextureOffset("_MainTex", new Vector2(offset, 0.25f - 180f / fovy * 0.25f + 0.5f), new Vector2(offset, 0.25f - 180f / fovy * 0.25f));

				SphereSetFloat("_UMin", 0f, 0f);
				SphereSetFloat("_UMax", 1f, 1f);
				SphereSetFloat("_VMin", 0.5f, 0f);
				SphereSetFloat("_VMax", 1f, 0.5f);
			}
			else
			{
				SphereSetTextureScale("_MainTex", new Vector2(360f / fovx, 180f / fovy));
				SphereSetTextureOffset("_MainTex", new Vector2(0, 0.5f - 180f / fovy * 0.5f));

				SphereSetFloat("_UMin", 0f);
				SphereSetFloat("_UMax", 1f);
				SphereSetFloat("_VMin", 0f);
				SphereSetFloat("_VMax", 1f);
			}
		}

	}

	public void SphereSetTexture(string param, Texture texture)
	{
		// sharedMaterial changes the material asset itself, so every renderer that uses it changes
		// too, not only these spheres.
		LeftSphereRenderer.sharedMaterial.SetTexture(param, texture);
		RightSphereRenderer.sharedMaterial.SetTexture(param, texture);
	}
	public void SphereSetTexture(string param, Texture leftTexture, Texture rightTexture)
	{
		LeftSphereRenderer.sharedMaterial.SetTexture(param, leftTexture);
		RightSphereRenderer.sharedMaterial.SetTexture(param, rightTexture);
	}

	public void SphereSetTextureScale(string param, Vector2 scale)
	{
		LeftSphereRenderer.sharedMaterial.SetTextureScale(param, scale);
		RightSphereRenderer.sharedMaterial.SetTextureScale(param, scale);
	}
	public void SphereSetTextureScale(string param, Vector2 leftScale, Vector2 rightScale)
	{
		LeftSphereRenderer.sharedMaterial.SetTextureScale(param, leftScale);
		RightSphereRenderer.sharedMaterial.SetTextureScale(param, rightScale);
	}

	public void SphereSetTextureOffset(string param, Vector2 offset)
	{
		LeftSphereRenderer.sharedMaterial.SetTextureOffset(param, offset);
		RightSphereRenderer.sharedMaterial.SetTextureOffset(param, offset);
	}
	public void SphereSetTextureOffset(string param, Vector2 leftOffset, Vector2 rightOffset)
	{
		LeftSphereRenderer.sharedMaterial.SetTextureOffset(param, leftOffset);
		RightSphereRenderer.sharedMaterial.SetTextureOffset(param, rightOffset);
	}

	public void SphereSetFloat(string param, float f)
	{
		LeftSphereRenderer.sharedMaterial.SetFloat(param, f);
		RightSphereRenderer.sharedMaterial.SetFloat(param, f);
	}
	public void SphereSetFloat(string param, float leftF, float rightF)
	{
		LeftSphereRenderer.sharedMaterial.SetFloat(param, leftF);
		RightSphereRenderer.sharedMaterial.SetFloat(param, rightF);
	}

	public void SphereSetColor(Color color)
	{
		LeftSphereRenderer.sharedMaterial.color = color;
		RightSphereRenderer.sharedMaterial.color = color;
	}

	#endregion
}
