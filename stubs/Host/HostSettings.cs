// Stand-in for the native Android app's state (the app is not rebuilt): the answers its Java helper gives, read from a JSON file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// The host's settings file (e.g. stubs/Host/settings.json). Relative paths are taken from the
/// file's folder. Content queues hold content JSON (the shape PlatformMessage.PlayContent takes).
/// </summary>
public class HostSettings
{
    /// <summary>Port of the server stand-in on 127.0.0.1; 0 picks a free one.</summary>
    public int ServerPort { get; set; }
    /// <summary>Folder of the server stand-in's JSON files.</summary>
    public string ServerFolder { get; set; } = "server";
    /// <summary>The Unity Resources folder (ZENDEBEX_RESOURCES_PATH).</summary>
    public string ResourcesPath { get; set; } = "Resources";
    /// <summary>The app's data folder (GetDataPath and ZENDEBEX_DATA_PATH); empty: one under the temp folder.</summary>
    public string DataPath { get; set; } = "";

    public string LanguageId { get; set; } = "en";
    public float ScreenWidth { get; set; } = 1920;
    public float ScreenHeight { get; set; } = 1080;
    public bool HasGyroscope { get; set; }
    public bool DefaultVRMode { get; set; }
    public int HighestResolution { get; set; } = 1080;
    public int DefaultResolution { get; set; } = 1080;
    public bool IsOversea { get; set; } = true;
    public bool NeedOnBoarding { get; set; }
    /// <summary>The ids of the channels ShareCheck offers (e.g. "facebook"); null (absent): all of them.</summary>
    public List<string> ShareChannels { get; set; }
    /// <summary>The signed-in user's token (IfLoggedIn, GetUserToken); empty: not logged in.</summary>
    public string UserToken { get; set; } = "";
    public string WatermarkList { get; set; } = "";

    public string ContentRefererLocation { get; set; } = "";
    public int ContentRefererPosition { get; set; } = -1;
    public string ContentRefererCollectionId { get; set; } = "";
    public string VideoRefererLocation { get; set; } = "";
    public int VideoRefererPlaylistId { get; set; } = -1;
    public int VideoRefererPosition { get; set; } = -1;

    /// <summary>Answers of NativeGetConfigValue(key); NativeGetFullConfig gives them all as JSON.</summary>
    public Dictionary<string, string> Config { get; set; } = new Dictionary<string, string>();

    public List<JsonElement> NextContent { get; set; } = new List<JsonElement>();
    public List<JsonElement> PrevContent { get; set; } = new List<JsonElement>();
    public List<JsonElement> NextLocalContent { get; set; } = new List<JsonElement>();
    public List<JsonElement> PrevLocalContent { get; set; } = new List<JsonElement>();

    public static HostSettings Load(string path)
    {
        JsonSerializerOptions options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };
        HostSettings settings = JsonSerializer.Deserialize<HostSettings>(File.ReadAllText(path), options);
        string folder = Path.GetDirectoryName(Path.GetFullPath(path));
        settings.ServerFolder = Path.GetFullPath(Path.Combine(folder, settings.ServerFolder));
        settings.ResourcesPath = Path.GetFullPath(Path.Combine(folder, settings.ResourcesPath));
        settings.DataPath = string.IsNullOrEmpty(settings.DataPath)
            ? Path.Combine(Path.GetTempPath(), "ZendeBex", "host-data")
            : Path.GetFullPath(Path.Combine(folder, settings.DataPath));
        return settings;
    }

    /// <summary>The queue as JSON texts, in order.</summary>
    public static List<string> Texts(List<JsonElement> queue)
    {
        List<string> texts = new List<string>();
        foreach (JsonElement e in queue)
        {
            texts.Add(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText());
        }
        return texts;
    }
}
