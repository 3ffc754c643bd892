/// <summary>
/// Share result callback with a success flag and an error string.
/// </summary>
public delegate void ShareCallback(bool success, string error);
