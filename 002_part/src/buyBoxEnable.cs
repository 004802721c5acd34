using UnityEngine;
using UnityEngine.UI;

public class buyBoxEnable : MonoBehaviour {
	public static buyBoxEnable _this;
	public Sprite[] iconSprites;
	public Text info;
	public GameObject okBtn, cancelBtn, backBtn;
	public GameObject unknown, drawed;

	/// <summary>
	/// Each time the box opens, it goes back to the confirm state. The static reference points to
	/// this box.
	/// </summary>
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
		// Values below 3 leave the mystery icon showing. A value of 3 or more is used directly as
		// the index into iconSprites.
		if (bought>=3) {
			unknown.SetActive (false);
			drawed.GetComponent<Image> ().sprite = iconSprites [bought];
			drawed.SetActive (true);
		}
	}
}
