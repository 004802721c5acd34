/*
 * Shows the rigidbody's vertical velocity, or its angular speed if someBool is false, in this Text
 * each frame to three decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class checker : MonoBehaviour {

	public Rigidbody rb;
	public bool someBool;

	private Text txt;

	void Awake () {
		txt = GetComponent<Text>();
	}

	void Update () {

		if (someBool) {
			txt.text = rb.velocity.y.ToString ("F3");
		} else {
			txt.text = rb.angularVelocity.magnitude.ToString ("F3");
		}
	}
}
