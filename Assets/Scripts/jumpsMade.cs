/*
 * Shows the stored total jump count in the attached Text, or zero if none is saved.
 */
using UnityEngine;
using UnityEngine.UI;


public class jumpsMade : MonoBehaviour {


	// Use this for initialization
	void Start () {
		this.GetComponent<Text> ().text = PlayerPrefs.GetInt("playerJumpsMade", 0).ToString();
	}
}
