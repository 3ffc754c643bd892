/*
 * An orthographic camera placed at a world-space canvas and sized to its rect renders into a
 * RenderTexture. The inherited Blur pass then runs on that texture in place, and the result is
 * shown on the canvas's last child RawImage. Awake sets up the texture, image and camera, Update
 * keeps the camera aligned with the canvas, and Start shows the blur once after a delay.
 */
using System.Collections;
using SuperBlur;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class WorldSpaceCanvasBlur : SuperBlurBase
{
		public WorldSpaceCanvasBlur()
		{
		}

		public RenderTexture BlurRender
		{
			get
			{
				return this.rt;
			}
		}

		public Camera OrthgraphicsCamera
		{
			get
			{
				if (this.m_camera == null)
				{
					this.m_camera = this.CreateOrthCamera();
				}
				return this.m_camera;
			}
		}

		private void Awake()
		{
			this.m_rectTrans = base.GetComponent<RectTransform>();
			// Texture size is the rect's sizeDelta truncated to integers, so 800.6 by 600 gives
			// 800x600, with no depth buffer.
			this.rt = new RenderTexture((int)this.m_rectTrans.sizeDelta.x, (int)this.m_rectTrans.sizeDelta.y, 0, RenderTextureFormat.ARGB32);
			this.image = base.transform.GetChild(base.transform.childCount - 1).GetComponent<RawImage>();
			this.OrthgraphicsCamera.clearFlags = CameraClearFlags.Color;
			this.OrthgraphicsCamera.backgroundColor = new Color(0f, 0f, 0f, 1f);
			this.OrthgraphicsCamera.transform.position = base.transform.position;
			this.OrthgraphicsCamera.transform.rotation = base.transform.rotation;
			this.OrthgraphicsCamera.nearClipPlane = -1f;
			this.OrthgraphicsCamera.farClipPlane = 1f;
			this.OrthgraphicsCamera.targetTexture = this.rt;
		}

		private void Start()
		{
			base.StartCoroutine(this.ApplyBlurAfterDelay());
		}

		private IEnumerator ApplyBlurAfterDelay()
		{
			Debug.Log("Into AA");
			// Waits 8 seconds, then renders the blur once; later scene changes appear only if
			// GetBlurTexture is called again.
			yield return new WaitForSeconds(8f);
			this.image.texture = this.GetBlurTexture();
			this.image.gameObject.SetActive(true);
			Debug.Log("Set Texture");
			yield break;
		}

		public RenderTexture GetBlurTexture()
		{
			this.OrthgraphicsCamera.Render();
			base.Blur(this.rt, this.rt);
			return this.rt;
		}

		private void Update()
		{
			this.OrthgraphicsCamera.transform.position = base.transform.position;
			this.OrthgraphicsCamera.transform.rotation = base.transform.rotation;
		}

		private Camera CreateOrthCamera()
		{
			GameObject gameObject = new GameObject("orthCamera");
			// Created inactive, so it renders only through the explicit Render call in
			// GetBlurTexture.
			gameObject.SetActive(false);
			Camera camera = gameObject.AddComponent<Camera>();
			camera.orthographic = true;
			// Half the rect's world height; for example, a height of 600 at scale 0.001 gives 0.3.
			camera.orthographicSize = this.m_rectTrans.sizeDelta.y * this.m_rectTrans.localScale.y / 2f;
			camera.aspect = this.m_rectTrans.sizeDelta.x / this.m_rectTrans.sizeDelta.y;
			Debug.Log("Camera aspect is " + camera.aspect);
			return camera;
		}

		private Camera m_camera;

		private RectTransform m_rectTrans;

		private RenderTexture rt;

		public RawImage image;
}
