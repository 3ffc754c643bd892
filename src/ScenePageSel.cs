/*
 * Keeps at most one page-selector item highlighted. Init activates every item, gives each its
 * array position and selects only the one at cridx. RefreshPageSelect only reselects, and
 * GetItemIndex maps an item back to its position.
 */
using UnityEngine;

public class ScenePageSel : MonoBehaviour {
	public ScenePageSelItem[] items;
	public void Init(int cridx) {
		for (int i = 0; i < items.Length; i++) {

			items[i].gameObject.SetActive (true);
			items [i].Init (i);

			if (cridx == i) {
				items [i].selected = true;


			} else {
				items [i].selected = false;
			}

		}
	}

	public void RefreshPageSelect(int cridx) {
		for (int i = 0; i < items.Length; i++) {
			if (i == cridx) {
				items [i].selected = true;
			}else{
				items [i].selected = false;
			}
		}
	}

	public int GetItemIndex(ScenePageSelItem item) {
		for (int i = 0; i < items.Length; i++) {
			if (items [i] == item) {
				return i;
			}
		}
		return -1;
	}

}
