/*
 * Sets the attached Text from its key whenever the object is enabled, keeping the existing text if
 * the key, instance or result is empty.
 */
using UnityEngine;
using VeerYeast;

using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UITextLocalization : MonoBehaviour {
    public string key;

	// Use this for initialization
	void OnEnable () {
        if (!string.IsNullOrEmpty(key))
        {
			if(Localization.Instance != null) {
				var text = Localization.GetLocalizedString(key);
				if(!string.IsNullOrEmpty(text))
					GetComponent<Text>().text = text;
			}
        }
	}
}
