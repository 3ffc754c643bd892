/*
 * Swaps the button image between the play and pause sprites and, on a click during video playback,
 * moves on to the next content once the video has ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPlayPauseButton : MonoBehaviour 
{
	private Button _Button;
	public Sprite playSprite;
	public Sprite pauseSprite;

	void Awake()
	{
		_Button = GetComponent<Button>();

		if(playSprite != null)
			_Button.image.sprite = playSprite;
	}

	public void OnClick()
	{
		if (VeerYeast.Singleton<PlayerManager>.Instance.CurrentCtrl is PlayerControllerVideo)
		{
			// Clicks are ignored until the media player reaches the End state.
			if (VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.MediaPlayerCtrl.GetCurrentState() != MediaPlayerState.End)
				return;
			VeerYeast.MonoSingleton<PlayerListManager>.Instance.PlayNextContent(true);
		}
		else if (VeerYeast.Singleton<PlayerManager>.Instance.CurrentCtrl is PlayerControllerLocalVideo)
		{
		}
	}

	public void SetPlaySprite()
	{
		// Runs Awake itself so that the sprite can be set before Unity has awakened this
		// component.
		if(_Button == null)
		{
			Awake();
		}

		_Button.image.sprite = playSprite;
	}

	public void SetPauseSprite()
	{
		if (_Button == null)
		{
			Awake();
		}

		_Button.image.sprite = pauseSprite;
	}
}
