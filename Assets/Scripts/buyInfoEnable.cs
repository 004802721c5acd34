/*
 * Drives the confirmation box for buying a suit package. On enable it hides the first player
 * preview found among the suit, helmet and ski ones, and it restores that preview on disable. It
 * shows the price from the ads entry for the picked suit, or a fixed price when there is none, and
 * resets the buttons to OK and Cancel.
 */
using UnityEngine;
using UnityEngine.UI;

public class buyInfoEnable : MonoBehaviour {

	public GameObject activeBox;

	void OnEnable () {

		if (GameObject.Find ("PlayerVisKomb")) {
			activeBox = GameObject.Find ("PlayerVisKomb");
		} 
		else if(GameObject.Find ("PlayerVisKask")) {
			activeBox = GameObject.Find ("PlayerVisKask");
		}
		else if(GameObject.Find ("PlayerVisNarty")) {
			activeBox = GameObject.Find ("PlayerVisNarty");
		}
		activeBox.SetActive (false);
	
		int infoIndex = ads._this.userBoughtInfo.FindIndex(x => x.index == ads._this.currentlyPickedSuit);
		if (infoIndex >= 0) {
			transform.FindChild ("Image/BoughtText").GetComponent<Text> ().text = "Do you want to buy this package (suit, helmet and skis) for " + ads._this.userBoughtInfo [infoIndex].price + "?";
		} 
		else {
			transform.FindChild ("Image/BoughtText").GetComponent<Text> ().text = "Do you want to buy this package (suit, helmet and skis) for 0,99$?";
		}
		transform.FindChild("Image/OK").gameObject.SetActive(true);
		transform.FindChild("Image/Cancel").gameObject.SetActive(true);
		transform.FindChild("Image/BackButton").gameObject.SetActive(false);
	}

	/// <summary>
	/// The box's OK: asks billing for the picked suit's package.
	/// </summary>
	public void buy () {
		// The product id ends in the index that pick stored in currentlyPickedSuit.
		Prime31.GoogleIAB.purchaseProduct ("kombinezon2015_" + ads._this.currentlyPickedSuit);
	}

	void OnDisable () {
		activeBox.SetActive (true);
	}
}
