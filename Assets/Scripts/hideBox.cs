/*
 * Plays the closing animation by clearing isOn, then deactivates the object 0.7 seconds later.
 */
using UnityEngine;
using System.Collections;

public class hideBox : MonoBehaviour {

	public void hide(){
		GetComponent<Animator> ().SetBool ("isOn", false);
		StartCoroutine (Disable ());
	}

	IEnumerator Disable () {
		yield return new WaitForSeconds (0.7f);
		gameObject.SetActive (false);
	}
}
