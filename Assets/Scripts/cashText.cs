/*
 * Shows the saved cash amount whenever this text is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class cashText : MonoBehaviour {

	void OnEnable()
	{
		GetComponent<Text>().text = Helpers.loadCash().ToString();
	}
}
