/*
 * Each late update, rewraps the sibling Text's content through TextLengthCalcHelper whenever it
 * differs from the last wrapped result, then stores that result.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoWrapText : MonoBehaviour
{
		private void Awake()
		{
			this._Text = base.GetComponent<Text>();
		}

		private void LateUpdate()
		{
			if (this._LastTextContent != this._Text.text)
			{
				string text = TextLengthCalcHelper.WrapText(this._Text.text, this._Text);
				this._Text.text = text;
				this._LastTextContent = text;
			}
		}

		private Text _Text;

		private string _LastTextContent = string.Empty;
}
