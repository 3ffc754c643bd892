/// <summary>
/// Describes a non-large asset referenced by one URL and serialized under "path"; the
/// not-large-file URL getter and setter read and write Url directly.
/// </summary>
[JsonTarget]
public class VeerAssetIcon : VeerAssetBase
{
	[JsonTarget("path")]
	public string Url;

	public override bool IsLargeFile()
	{
		return false;
	}

	public override string GetNotLargeFileUrl()
	{
		return Url;
	}

	public override void SetNotLargeFileUrl(string url)
	{
		Url = url;
	}

	public override void Dispose()
	{
	}

	protected override void ToJsonInternal(JSONObject root)
	{
		root.AddField("path", Url);
	}
}
