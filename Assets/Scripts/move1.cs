/*
 * Rotates around Y at speed times 20 degrees per second.
 */
using UnityEngine;

public class move1 : MonoBehaviour {

	public float speed = 1;

	void Update () {
		transform.Rotate (new Vector3 (0, speed*20 * Time.deltaTime, 0));
	}
}
