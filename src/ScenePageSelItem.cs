/*
 * One button in the page selector that shows selection by colour and keeps the position
 * ScenePageSel assigns through Init.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ScenePageSelItem : MonoBehaviour {

	public Button button;
	private ScenePageSel pageSel;

	private bool fSelected = false;
	public bool selected {
		get {
			return fSelected;
		}
		// Selecting copies the button's highlighted colour into its normal colour, and deselecting
		// resets the normal colour to white, so a selected item looks hovered.
		set {
			cb = button.colors;
			if (value) {
				cb.normalColor = cb.highlightedColor;
			}else{
				cb.normalColor = Color.white;
			}
			button.colors = cb;

			this.fSelected = value;
		}
	}

	private ColorBlock cb;

	private Color tempColor;

	private int pageIndex = -1;


	void Awake() {
		pageSel = GetComponentInParent<ScenePageSel> ();
	}

	public void Init(int resIndex) {
		this.pageIndex = resIndex;
	}

	public void SetAvailable(bool available) {
		gameObject.SetActive (available);
	}
}
