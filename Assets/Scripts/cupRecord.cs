/*
 * Shows the saved record for cup index to two decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class cupRecord : MonoBehaviour {

	public int index;
	
	void Start()
	{
		GetComponent<Text>().text = PlayerPrefs.GetFloat("playerCupRecord"+index,0f).ToString("F2") + " p";
	}
}
