using UnityEngine;

/// <summary>
/// The tutorial's gesture hint: type 2 is the two-finger tap to jump, 3 the swipe up/down, 4 the
/// two-finger tap to land. hints[type] is shown and the others hidden.
/// </summary>
public class Gestures : MonoBehaviour {

	public static Gestures _this;
	public int type;
	public GameObject[] hints;

	void Awake () {
		_this = this;
	}

	void Update () {
		for (int i = 0; i < hints.Length; i++) {
			if (hints[i]) {
				hints[i].SetActive(i == type);
			}
		}
	}
}
