/*
 * Tracks asynchronous native tasks so that each reply reaches its caller's callback.
 * SendNativeAsyncTask gives every task a fresh inner id, stores the task only when a callback is
 * given, and passes that id to the platform service. PlatformMessage.UnityTaskCallback later calls
 * NativeAsyncTaskCallback with the id, which removes the entry and invokes the callback with the
 * caller's own TaskId.
 */
using System.Collections.Generic;

public static class NativeAsyncTaskManager
{
    private class NativeAsyncTask
    {
        public string TaskName;

        public string JsonParams;

        public NativeAsyncTaskCallback Callback;

        public int ManagerInnerTaskId = int.MinValue;

        public int TaskId = int.MinValue;
    }

    private static int _ManagerInnerTaskId = int.MinValue;

    private static int _GetManagerInnerTaskId
    {
        get
        {
            // Post-increment, so the first id handed out is int.MinValue and the next is
            // int.MinValue + 1.
            return _ManagerInnerTaskId++;
        }
    }

    private static Dictionary<int, NativeAsyncTask> _UnfinishedAsyncTaskMap
        = new Dictionary<int, NativeAsyncTask>();

    public static void SendNativeAsyncTask(string taskName, string jsonParms, int taskId, NativeAsyncTaskCallback callback)
    {
        NativeAsyncTask nativeAsyncTask = new NativeAsyncTask();
        nativeAsyncTask.ManagerInnerTaskId = _GetManagerInnerTaskId;
        nativeAsyncTask.TaskName = taskName;
        nativeAsyncTask.JsonParams = jsonParms;
        nativeAsyncTask.TaskId = taskId;
        nativeAsyncTask.Callback = callback;
        // Tasks without a callback are still sent but never stored, so their replies are ignored.
        if (callback != null)
        {
            _UnfinishedAsyncTaskMap.Add(nativeAsyncTask.ManagerInnerTaskId, nativeAsyncTask);
        }
        App.PlatformServiceSDK.NativeAsyncTask(taskName, jsonParms, nativeAsyncTask.ManagerInnerTaskId);
    }

    public static void NativeAsyncTaskCallback(bool success, string rstJson, int taskId)
    {
        if (!_UnfinishedAsyncTaskMap.ContainsKey(taskId))
        {
            return;
        }
        NativeAsyncTask nativeAsyncTask = _UnfinishedAsyncTaskMap[taskId];
        // The entry is removed before the callback runs, so a repeated reply for the same id finds
        // nothing.
        _UnfinishedAsyncTaskMap.Remove(taskId);
        if (nativeAsyncTask.Callback == null)
        {
            return;
        }
        nativeAsyncTask.Callback(nativeAsyncTask.TaskId, nativeAsyncTask.TaskName, nativeAsyncTask.JsonParams, success, rstJson);
    }
}
