/*
 * Adds the current content to a collection when clicked, or opens a login popup instead when the
 * platform reports no login; disabling the button hides that popup.
 */
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;

public class AddToCollectionButton : MonoBehaviour
{
	[ObjectBinder("bind_login_for_add_to_collection_popup")]
	public GameObject LoginRoot;
	[ObjectBinder("bind_Btn_Login")]
	public GameObject LoginBtn;




	public void OnAddToCollectionClicked()
	{
		
		if (!App.PlatformServiceSDK.NativeIfLoggedIn())
		{
			LoginRoot.GetComponent<BasicPopupPanel> ().Open ();
			return;
		}
		ContentBasicAnctionUtils.AddToCollection ();
	}



	void OnDisable()
	{
		LoginRoot.SetActive (false);
	}

}
