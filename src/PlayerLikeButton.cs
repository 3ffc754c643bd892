/*
 * Shows a like or unlike icon for the current video and toggles it through
 * PlayerUIController.LikeVideo. When LikeVideo refuses, it shows a login panel instead, and the
 * panel's login button hands off to the native login screen. The liked setter is the only place
 * that swaps the two icons, so every state change goes through it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLikeButton : MonoBehaviour
{
	public Image likedImage;
	public TweenScale likedTween;
    public Image unlikedImage;
    public GameObject loginPanel;
    public GameObject loginButton;
    private bool _liked;
    
    public bool liked
    {
        get
        {
            return _liked;
        }
        set
        {
            _liked = value;
            if (_liked)
            {
                likedImage.gameObject.SetActive(true);
                unlikedImage.gameObject.SetActive(false);
            }
            else
            {
                likedImage.gameObject.SetActive(false);
                unlikedImage.gameObject.SetActive(true);
            }
        }
    }


	void Awake () 
	{
	}

    public void OnLikeClicked()
    {
        // Requests the opposite state. The local state flips only if LikeVideo returns true, and
        // the scale tween plays only when the video becomes liked.
        if (PlayerUIController.instance.LikeVideo(!liked))
        {
            liked = !liked;
            if (liked)
            {
                likedTween.ResetToBeginning();
                likedTween.PlayForward();
            }
        }
        else
        {
            // A refused like brings up the login panel, fading it in from the start of its alpha
            // tween.
            loginPanel.SetActive(true);
            TweenCGAlpha alpha = loginPanel.GetComponent<TweenCGAlpha>();
            alpha.ResetToBeginning();
            alpha.PlayForward();
        }
    }

    public void OnLoginClicked()
    {
        loginPanel.SetActive(false);
        // The native login opens only when the user is not already logged in, but playback is
        // paused in both cases.
        if(!Manager.NativeIfLoggedIn())
        {
            Manager.NativeShowLogin();
        }

        PlayerUIController.instance.PauseVideo(true);
    }

    void OnDisable()
    {
        // Hiding the panel here means it never reappears on its own when the button is enabled
        // again.
        loginPanel.SetActive(false);
    }
}
