using System.IO;
using UnityEngine;

/// <summary>
/// Captures what its camera sees into a JPG file under the persistent data folder.
/// </summary>
[RequireComponent(typeof(Camera))]
public class PlayerCamScreenShot : MonoBehaviour
{
    /// <summary>
    /// Renders the camera off-screen at width x height and saves the frame as JPG. Returns the
    /// full path of the written file.
    /// </summary>
    public string ScreenShot(int width, int height, string fileName)
    {
        Camera cam = GetComponent<Camera>();
        RenderTexture rt = new RenderTexture(width, height, 24);

        RenderTexture previousTarget = cam.targetTexture;
        cam.targetTexture = rt;
        cam.Render();

        RenderTexture.active = rt;
        Texture2D shot = new Texture2D(width, height, TextureFormat.RGB24, false);
        shot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        shot.Apply();

        cam.targetTexture = previousTarget;
        RenderTexture.active = null;
        Destroy(rt);

        string path = Path.Combine(Application.persistentDataPath, fileName);
        ContentDownloadUtilities.SaveTextureToJPGFile(shot, path);
        Destroy(shot);
        return path;
    }
}
