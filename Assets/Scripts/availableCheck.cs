/*
 * Sets up one equipment pick button. On enable it dims items the player doesn't own, names the
 * object after its kind and 1-based index, and for indexes above 30 decides whether the buy button
 * shows. Ownership comes from the starter lists (type 1 suits, 2 helmets, 3 skis), where 1 means
 * owned. Pressing the button calls pick, which either saves an owned choice and moves the outline
 * to this button among siblings of the same kind, or records a package that isn't owned for the
 * purchase box; OnDisable clears the outline again.
 */
using UnityEngine;
using UnityEngine.UI;

public class availableCheck : MonoBehaviour {

	public int index;
	public int type;

	void OnEnable () {
		//TYPE==1 => kombi
		if (type == 1) {
			// Owned items get full alpha 255, and any other value dims the image to alpha 180.
			if (starter.kombi [index - 1] == 1) {
				transform.FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			} else {
				transform.FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 180);
			}
			name = "ButtonKombPick" + index;
		} else if (type == 2) {
			if (starter.kaski [index - 1] == 1) {
				transform.FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			} else {
				transform.FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 180);
			}
			name = "ButtonKaskPick" + index;
		} else if (type == 3) {
			if (starter.narty [index - 1] == 1) {
				transform.FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			} else {
				transform.FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 180);
			}
			name = "ButtonNartyPick" + index;
		}

		if (index>30) {
			 // A package above 30 shows the buy button unless it is owned in this button's kind,
			 // or ads holds an info entry for this index that is marked bought; the label is set
			 // to BUY only when such an entry exists.
			 int infoIndex = ads._this.userBoughtInfo.FindIndex(x => x.index == index);
			 if (infoIndex!=-1) {
				transform.FindChild ("SuitBuyButton").FindChild ("Text").GetComponent<Text> ().text = "BUY";
				if (ads._this.userBoughtInfo [infoIndex].bought) {
					transform.FindChild ("SuitBuyButton").gameObject.SetActive (false);
				} else {
					if (starter.kombi [index - 1] == 1 && type == 1) {
						transform.FindChild ("SuitBuyButton").gameObject.SetActive (false);
					} else if (starter.kaski [index - 1] == 1 && type == 2) {
						transform.FindChild ("SuitBuyButton").gameObject.SetActive (false);
					} else if (starter.narty [index - 1] == 1 && type == 3) {
						transform.FindChild ("SuitBuyButton").gameObject.SetActive (false);
					} else {
						transform.FindChild ("SuitBuyButton").gameObject.SetActive (true);
					}
				}
			 }
				else {
					if (starter.kombi [index - 1] == 1 && type == 1) {
						transform.FindChild ("SuitBuyButton").gameObject.SetActive (false);
					} else if (starter.kaski [index - 1] == 1 && type == 2) {
						transform.FindChild ("SuitBuyButton").gameObject.SetActive (false);
					} else if (starter.narty [index - 1] == 1 && type == 3) {
						transform.FindChild ("SuitBuyButton").gameObject.SetActive (false);
					} else {
						transform.FindChild ("SuitBuyButton").gameObject.SetActive (true);
					}
				}
		}

	}
	
	/// <summary>
	/// The pick button: an owned item becomes the jumper's outfit (saved) and only its button of
	/// its kind is outlined. A suit package above 30 that is not owned is marked for the purchase.
	/// </summary>
	public void pick () {
		int[] owned = type == 1 ? starter.kombi : type == 2 ? starter.kaski : starter.narty;
		if (owned [index - 1] == 1) {
			PlayerPrefs.SetInt (type == 1 ? "playerKomb" : type == 2 ? "playerKask" : "playerNarty", index);
			foreach (availableCheck other in transform.parent.GetComponentsInChildren<availableCheck> ()) {
				if (other.type == type) {
					other.GetComponent<Outline> ().enabled = other == this;
				}
			}
		} else if (index > 30) {
			ads._this.currentlyPickedSuit = index;
		}
	}

	void OnDisable () {
		// Clears the outline that pick sets, so no button stays marked after the panel hides.
		GetComponent<Outline> ().enabled = false;
	}
}
