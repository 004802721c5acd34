/*
 * When enabled, hides the active object named Loading Screen if one exists.
 */
using UnityEngine; 

public class loadOff : MonoBehaviour { 

	void OnEnable() { 

		if (GameObject.Find ("Loading Screen")) {
			GameObject.Find("Loading Screen").SetActive(false);
		}
	} 
}
