/*
 * Deactivates this object at Start whenever the static summer flag is true.
 */
using UnityEngine;

public class onStartDisable : MonoBehaviour { 

	void Start() { 
		if (materialChanger.isSummer) {
			this.gameObject.SetActive(false);
		}
	}
}
