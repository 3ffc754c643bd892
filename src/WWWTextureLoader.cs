using System.Collections;
using UnityEngine.Networking;
using UnityEngine;
using VeerYeast;

public class WWWTextureLoader : VeerYeast.MonoSingleton<WWWTextureLoader>
{
	public void DownloadTexture(string url, WWWTextureCallback callback)
	{
		StartCoroutine(DoDownloadTexture(url, callback));
	}

	IEnumerator DoDownloadTexture(string url, WWWTextureCallback callback)
	{
		using(WWW www = new WWW(url))
		{
			yield return www;
			// The texture starts at size 0 and takes the image's size once LoadImageIntoTexture
			// runs.
			Texture2D tex = new Texture2D(0, 0, TextureFormat.ARGB32, false);
			www.LoadImageIntoTexture(tex);
			// An 8 by 8 result counts as failure, and so does any image with either side equal to
			// 8.
			if(www.isDone && tex.width != 8 && tex.height != 8)
			{
				callback(true, tex);
			}
			else
			{
				callback(false, null);
			}
		}
	}
}
