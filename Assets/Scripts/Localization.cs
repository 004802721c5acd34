/*
 * Picks the interface language once per app run from the system language, Polish as 1 and anything
 * else as 0. Each attached Text then shows its entry from locText. It also opens web or store
 * links after recording a seen flag.
 */
using UnityEngine;


public class Localization : MonoBehaviour 
{
	public static int currentLanguage/* 0 = ENG, 1 = POL */;
	/// <summary>
	/// Indexed by currentLanguage, so it needs at least two entries.
	/// </summary>
	public string[] locText = { "Error", "Błąd" };
	
	public static bool firstStart = true;
	void Awake()
	{
		// The static flag makes only the first Awake of the run detect the language, so later
		// changes to currentLanguage are kept.
		if (!firstStart) return;
		
		SystemLanguage lang = Application.systemLanguage;
		if (lang == SystemLanguage.Polish)
		{
			currentLanguage = 1;
		}
		else // Default
		{
			currentLanguage = 0;
		}
		
		firstStart = false;
	}
	
	void Start()
	{
		// "<br>" markers in the strings become real line breaks.
		GetComponent<UnityEngine.UI.Text>().text = locText[currentLanguage].Replace ("<br>", "\n");
	}
	
	public void changeText()
	{
		GetComponent<UnityEngine.UI.Text>().text = locText[currentLanguage].Replace ("<br>", "\n");
	}
	
	public void gotoURL(string url)
	{
		// The seenVRInfo flag is stored before either link opens.
		PlayerPrefs.SetInt("seenVRInfo", 100);
		Application.OpenURL(url);
	}
	
	public void shopGo()
	{
		PlayerPrefs.SetInt("seenVRInfo", 100);
		Application.OpenURL (
            "market://details?id=com.lanlato.skijumpvr"
		);
	}
}
