/*
 * Runs the 5000-credit random equipment box. Enabling it resets the box to the question with OK
 * and Cancel, and draw picks and grants an item. boughtSuccess then switches to the Back button
 * and, for item numbers 3 and up, reveals the drawn icon from iconSprites, indexed by that number.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class buyBoxEnable : MonoBehaviour {
	public static buyBoxEnable _this;
	public Sprite[] iconSprites;
	public Text info;
	public GameObject okBtn, cancelBtn, backBtn;
	public GameObject unknown, drawed;

	void OnEnable () {
		_this = this;
		backBtn.SetActive (false);
		okBtn.SetActive (true);
		cancelBtn.SetActive (true);
		unknown.SetActive (true);
		drawed.SetActive (false);
		info.text = "Do you want to spend 5000 credits to get some new equipment?";
	}


	public void boughtSuccess(int bought,int type=0){
		backBtn.SetActive (true);
		okBtn.SetActive (false);
		cancelBtn.SetActive (false);
		if (bought>=3) {
			unknown.SetActive (false);
			drawed.GetComponent<Image> ().sprite = iconSprites [bought];
			drawed.SetActive (true);
		}
	}

	/// <summary>
	/// The box's OK: for 5000 credits, a random item 3 to 30 not owned yet, of any kind (1 suits, 2
	/// helmets, 3 skis). Without the credits, or with nothing left to draw, nothing is spent.
	/// </summary>
	public void draw () {
		int[][] lists = { starter.kombi, starter.kaski, starter.narty };
		List<int> free = new List<int> ();
		for (int t = 0; t < 3; t++) {
			for (int i = 3; i <= 30; i++) {
				if (lists [t] [i - 1] == 0) {
					// Each free item is coded as kind times 100 plus number: helmet 7 becomes 107,
					// later split into list 107/100 = 1 and position 107%100 - 1 = 6.
					free.Add (t * 100 + i);
				}
			}
		}
		if (free.Count == 0 || Helpers.loadCash () < 5000) {
			info.text = free.Count == 0 ? "You have all the equipment already." : "You need 5000 credits to get new equipment.";
			// Passing 0 leaves the unknown image up, so only the message shows.
			boughtSuccess (0);
			return;
		}
		int drawn = free [Random.Range (0, free.Count)];
		Helpers.saveCash (-5000);
		lists [drawn / 100] [drawn % 100 - 1] = 1;
		starter.saveKombi ();
		starter.saveKaski ();
		starter.saveNarty ();
		boughtSuccess (drawn % 100, drawn / 100 + 1);
	}
}
