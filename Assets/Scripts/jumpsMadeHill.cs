/*
 * Shows the stored jump count for the hill given by index, or zero if none is saved.
 */
using UnityEngine;
using UnityEngine.UI;


public class jumpsMadeHill : MonoBehaviour {

	public int index;


	// Use this for initialization
	void Start () {
		this.GetComponent<Text> ().text = PlayerPrefs.GetInt("jumpsMadeHill"+index.ToString(), 0).ToString();
	}
}
