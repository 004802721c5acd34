/*
 * Shows the share of jumps won as a whole percent, or 0% when none are recorded, which avoids
 * dividing by zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class consWon : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.GetInt("playerJumpsCons",0) == 0)
		{
			GetComponent<Text>().text = "0%";
		}
		else
		{
			GetComponent<Text>().text = (100f*PlayerPrefs.GetInt("playerJumpsConsWon",0)/PlayerPrefs.GetInt("playerJumpsCons",0)).ToString("F0")+"%";
		}
	}
}
