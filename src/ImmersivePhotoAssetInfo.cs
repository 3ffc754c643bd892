/// <summary>
/// Describes one photo variant by byte size, resolution, path, height and width; ToJson writes all
/// five into a new JSON object under matching keys.
/// </summary>
public class ImmersivePhotoAssetInfo
{
	public long size;
	public int resolution;
	public string path;
	public float height;
	public float width;

	public JSONObject ToJson()
	{
		JSONObject json = JSONObject.Create("{}");
		json.AddField("size", size);
		json.AddField("resolution", resolution);
		json.AddField("path", path);
		json.AddField("height", height);
		json.AddField("width", width);
		return json;
	}
}
