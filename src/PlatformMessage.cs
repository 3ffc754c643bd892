/*
 * Receives one-string messages from the native side and forwards each to the module that handles
 * it. Content goes to PlayerManager after the view mode is reset, recommendation lists go to
 * PlaylistManager, and share and login results go to ShareManager and UserModule.
 * UnityTaskCallback is the reply path for NativeAsyncTaskManager.
 */
using VeerYeast;

public class PlatformMessage : MonoSingleton<PlatformMessage>
{
    public void PlayContent(string msg)
    {
        AppExpressModule.Instance.ResetViewModeAsNativeDefault();
        PlayerManager.Instance.PlayContent(msg);
    }

    public void PlayLocalContent(string msg)
    {
        AppExpressModule.Instance.ResetViewModeAsNativeDefault();
        PlayerManager.Instance.PlayContent(msg);
    }

    public void OnGetRecommendVideoList(string msg)
    {
        PlaylistManager.Instance.OnGetRecommendVideoList(msg);
    }

    public void OnGetRecommendPhotoList(string msg)
    {
        PlaylistManager.Instance.OnGetRecommendPhotoList(msg);
    }

    public void OnShareFinished(string msg)
    {
        ShareManager.Instance.OnShareFinished(msg);
    }

    public void OnLoginFinished(string msg)
    {
        UserModule.Instance.OnLoginFinished(msg);
    }

    public void UnityTaskCallback(string msg)
    {
        string orgMsg = msg;

        // param 1: task_id
        int taskId = 0;

        // param 2: result success or not
        bool rstSuccess = false;

        // param 3: result json string
        string resultJson = null;

        try
        {
            // Only the first two commas split the message, so a result JSON containing commas
            // stays whole. For example, "7,true,{"a":1,"b":2}" gives id 7, success true and
            // everything after the second comma as JSON. A missing comma makes IndexOf return -1,
            // and Substring then throws into the catch.
            int endIndex = msg.IndexOf(',');
            if (!int.TryParse(msg.Substring(0, endIndex), out taskId))
            {
                throw new System.Exception();
            }
            msg = msg.Substring(endIndex + 1);
            endIndex = msg.IndexOf(',');
            if (!bool.TryParse(msg.Substring(0, endIndex), out rstSuccess))
            {
                throw new System.Exception();
            }
            // A message ending right after the second comma leaves resultJson null.
            if (msg.Length > endIndex + 1)
            {
                resultJson = msg.Substring(endIndex + 1);
            }
            BelnoRex.Log("taskId : " + taskId +
                " success : " + rstSuccess +
                "  rstJson : " + resultJson);
        }
        catch
        {
            BelnoRex.LogWarning(" UnityTaskCallback parse error ... " + orgMsg);
        }

        // Runs even after a parse error, using whatever was parsed. A bad flag after a good id
        // completes that task as a failure, while a bad id reports id 0.
        NativeAsyncTaskManager.NativeAsyncTaskCallback(rstSuccess, resultJson, taskId);
    }
}
