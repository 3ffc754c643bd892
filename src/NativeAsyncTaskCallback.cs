/// <summary>
/// Result of an async native task: id, name, parameters, success flag and result JSON.
/// </summary>
public delegate void NativeAsyncTaskCallback(int callbackTaskId, string taskName, string jsonParams, bool success, string rstJson);
