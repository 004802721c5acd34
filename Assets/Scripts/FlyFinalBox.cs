/*
 * Shows the ski-flying final reward box. Start reads currentFlyPlace, stacks cash tiers, unlocks
 * achievements, replays the experience popup and adds the cash to the stored balance.
 */
using UnityEngine;


using UnityEngine.UI;
using Prime31;

public class FlyFinalBox : MonoBehaviour 
{
	public GameObject ok1;
	public GameObject ok2;
	public GameObject ok3;
	public GameObject ok4;
	public GameObject ok5;
	public Text cashTxt;
	
	void Start()
	{
		results resScript = GameObject.Find("Jumping Canvas").GetComponent<results>();
		
		int money = 150;
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_13", true);
		}
		
		// Thresholds stack, so place 79 reaches every tier: 150+150+300+600+800+1400 = 3400.
		if (resScript.currentFlyPlace > 64) 
		{ 
			ok1.SetActive (true); 
			money += 150; 
		}
		if (resScript.currentFlyPlace > 69) 
		{ 
			ok2.SetActive (true); 
			money += 300; 
		}
		if (resScript.currentFlyPlace > 76) 
		{ 
			ok3.SetActive (true); 
			money += 600; 
		}
		if (resScript.currentFlyPlace > 77) 
		{ 
			ok3.SetActive (true); 
			money += 800; 
		}
		if (resScript.currentFlyPlace == 79) 
		{ 
			ok4.SetActive (true); 
			money += 1400; 
			if (PlayGameServices.isSignedIn())
			{
                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_14", true);
				PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_15", 1);
				PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_16", 1);
			}
		}
		// An extra 2000 goes to the winner only if entry 79 holds exactly 225 fly points, making
		// 5400 in total. That gives floor(5400*0.03) = 162 experience.
		if (resScript.currentFlyPlace == 79 && results.contestList[79].flyPoints == 225)
		{ 
			ok5.SetActive (true); 
			money += 2000; 
		}
		
		// Experience
		if (resScript.pl.iexp.isActiveAndEnabled)
			resScript.pl.iexp.gameObject.SetActive(false);
		resScript.pl.iexp.bStars = false;
		resScript.pl.iexp.exp += (money < 1000) ? 20 : Mathf.FloorToInt(money * 0.03f);
		resScript.pl.iexp.gameObject.SetActive(true);
		
		Helpers.saveCash(money);
		cashTxt.text = money.ToString();
	}
}
