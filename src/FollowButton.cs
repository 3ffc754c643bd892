/*
 * Shows a follow or unfollow button for a content creator. Express hides all buttons, then, when
 * logged in, asks the native layer asynchronously for the creator's full info and shows the button
 * that matches whether the user already follows them; no button appears when the creator is the
 * current user. A static counter acts as a request token so only the newest request's callback
 * changes the buttons. The click handlers call the native follow API and swap the two buttons at
 * once.
 */
using UnityEngine;
using VeerYeast;

public class FollowButton : MonoBehaviour
{
	public GameObject LoginRoot;
	[ObjectBinder("bind_Btn_Follow")]
	public GameObject FollowBtn;
	[ObjectBinder("bind_Btn_Unfollow")]
	public GameObject UnfollowBtn;

    UserInfo _Creator;

	/// <summary>
	/// Starts at int.MinValue and is incremented by each Express. A callback whose id differs from
	/// the current value belongs to an older request and is ignored. Because the field is static,
	/// an Express on any FollowButton supersedes the others' pending requests.
	/// </summary>
	static int _GetCreatorFullInfoTaskId = int.MinValue;

	public void Express(UserInfo creator)
	{
		++_GetCreatorFullInfoTaskId;
        LoginRoot.gameObject.SetActive(false);
		FollowBtn.gameObject.SetActive(false);
		UnfollowBtn.gameObject.SetActive(false);
        if (creator == null)
        {
            BelnoRex.LogWarning(" follow button express but creator is null ...");
            return;
        }
		_Creator = creator;

		if (!App.PlatformServiceSDK.NativeIfLoggedIn ()) 
		{
			// A logged-out user sees the follow button, and clicking it then opens the login
			// popup.
			FollowBtn.gameObject.SetActive(true);
			return;
		}

		int taskId = _GetCreatorFullInfoTaskId;
        int cId = creator.uid;
		NativeAsyncTaskManager.SendNativeAsyncTask("get_user_full_info", 
			"{" + "\"uid\":" + cId + "}",
			taskId,
			(int callbackTaskId, string taskName, string jsonParams, bool success, string rstJson) =>
		{
			try
			{
				if (callbackTaskId != _GetCreatorFullInfoTaskId)
				{
					return;
				}
				if (!success)
				{
					return;
				}

                var creatorFullInfo = FastJson.Deserialize<UserInfo>(rstJson);
                _Creator = creatorFullInfo;
				var currentUserInfo = FastJson.Deserialize<UserInfo>(App.PlatformServiceSDK.NativeGetConfigValue("current_user_info"));
				// Compares uids with the stored current user, so creators never get a button for
				// themselves.
				bool bIsMe = currentUserInfo.uid == creatorFullInfo.uid;
				if (bIsMe)
				{
					//That's me, do nothing...
					return;
				}

				if (creatorFullInfo.have_i_followed)
				{
					UnfollowBtn.gameObject.SetActive(true);
				}
				else
				{
					FollowBtn.gameObject.SetActive(true);
				}
            }
            catch (System.Exception ex)
            {
                // A parse failure ends here with both buttons still hidden, and the raw reply is
                // logged.
                BelnoRex.LogWarning(" follow button express error : " + ex.Message);
                BelnoRex.LogWarning(" follow button expresss with native callback json : " + rstJson);
            }
        }
        );
    }

    public void OnFollowClicked()
    {
        if (!App.PlatformServiceSDK.NativeIfLoggedIn())
        {
			LoginRoot.GetComponent<BasicPopupPanel> ().Open ();
            return;
        }
        try
        {
            App.PlatformServiceSDK.NativeFollowUser(_Creator.uid, true);
            FollowBtn.gameObject.SetActive(false);
            UnfollowBtn.gameObject.SetActive(true);
        }
        catch { }
    }

    public void OnUnfollowClicked()
    {
        try
        {
            App.PlatformServiceSDK.NativeFollowUser(_Creator.uid, false);
            FollowBtn.gameObject.SetActive(true);
            UnfollowBtn.gameObject.SetActive(false);
        }
        catch { }
    }

	void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			LoginRoot.SetActive (false);
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			LoginRoot.SetActive (false);
		}
	}
	void OnDisable()
	{
		LoginRoot.SetActive (false);
	}
}
