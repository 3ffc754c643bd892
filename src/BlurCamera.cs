using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Camera))]public class BlurCamera : MonoBehaviour {
	Camera cam;
	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
		StartCoroutine(DoStart());
	}
	
	/// <summary>
	/// The camera is enabled only after three frame ends. Until then, Update copies nothing.
	/// </summary>
	IEnumerator DoStart() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		cam.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		// While enabled, every setting of Camera.main is copied in each frame, overwriting this
		// camera's own settings.
		if(cam.enabled) {
			cam.CopyFrom(Camera.main);
		}
	}
}
