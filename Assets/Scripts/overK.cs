/*
 * Shows playerJumpsOverK as a whole-number percentage of playerJumpsMade, or 0% when no jumps are
 * saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class overK : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("playerJumpsMade", 0) == 0) {
			this.GetComponent<Text> ().text = "0%";
				}else{
				// Multiplying by 100f makes the division floating point, so 1 of 3 shows as 33%.
				this.GetComponent<Text> ().text = (100f*PlayerPrefs.GetInt("playerJumpsOverK", 0)/ PlayerPrefs.GetInt ("playerJumpsMade", 0)).ToString ("F0") + "%";
				}
	}
}
