/*
 * One entry of the 2D resolution menu. It stores a resolution index, sends clicks to the video or
 * experience controller, and reports the choice back to its parent selection, which colors the
 * entries through Select and Deselect.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendeBex;

public class PlayerResolutionSelectItem : MonoBehaviour
{
	private Text text;
	private PlayerResolutionSelection2D selection;
	private Button button;

	public int resIndex = -1;

	void Start()
	{
		text = GetComponentInChildren<Text>(true);
		selection = GetComponentsInParent<PlayerResolutionSelection2D>(true)[0];
		button = GetComponent<Button>();

		// Start can run again through Check, so runtime listeners are cleared before OnClick is
		// added; this keeps OnClick from being registered twice.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(OnClick);
	}

	public void Init(string displayName, int resIdx)
	{
		resIndex = resIdx;

		Check();

		text.text = displayName;
	}

	void Check()
	{
		if (text == null || selection == null)
		{
			Start();
		}
	}

	public void OnClick()
	{
		Check();

		if (resIndex != -1)
		{
			if (!VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.IsVideoPanoExperience())
			{
				VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.ChangeResolution(resIndex);
			}
			else
			{
				PlayerControllerExperience.Instance.ChangeResolution(resIndex);
			}

			selection.OnResolutionSelected(resIndex);
		}
	}

	public void Select()
	{
		Check();
		text.color = selection.SelectionTextColor;
	}

	public void Deselect()
	{
		Check();
		text.color = Color.white;
	}

}
