/*
 * Ties a toggle to the extra-difficulty setting: it restores the toggle from PlayerPrefs, then
 * each change updates starter.extraDiff and saves 1 or 0. isOn is set before the listener is
 * added, so restoring the value does not fire it.
 */
using UnityEngine;
using UnityEngine.UI;

public class extradiff : MonoBehaviour {

	private Toggle tg;

	// Use this for initialization
	void Start () 
	{
		tg = GetComponent<Toggle>();
		
		if(PlayerPrefs.GetInt("extra_diff_level",0) == 1)
		{
			tg.isOn = true;
		}
		
		tg.onValueChanged.AddListener(changed);
	}
	
	
	void changed(bool isOn)
	{
		if(isOn)
		{
			starter.extraDiff = true;
			PlayerPrefs.SetInt("extra_diff_level",1);
		}
		else
		{
			starter.extraDiff = false;
			PlayerPrefs.SetInt("extra_diff_level",0);
		}
	}
}
