/*
 * Shows the World Cup final reward box. Start reads the player's overall place, stacks cash tiers,
 * unlocks and increments achievements, replays the experience popup and adds the cash to the
 * stored balance.
 */
using UnityEngine;


using UnityEngine.UI;
using Prime31;

public class WCFinalBox : MonoBehaviour 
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
		
		int money = 500;
		
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_21", true);
			PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_08", 1);
		}
		
		// Thresholds stack. Place 79 collects 500+700+1000+1500+2000+3000 = 8700.
		if (resScript.currentWCPlace > 49) 
		{ 
			ok1.SetActive (true); 
			money += 700; 
		}
		if (resScript.currentWCPlace > 69) 
		{ 
			ok2.SetActive (true); 
			money += 1000; 
		}
		if (resScript.currentWCPlace > 76) 
		{ 
			ok3.SetActive (true); 
			money += 1500; 
		}
		if (resScript.currentWCPlace > 77) 
		{ 
			ok3.SetActive (true); 
			money += 2000; 
		}
		if (resScript.currentWCPlace == 79) 
		{ 
			ok4.SetActive (true); 
			money += 3000;
			if (PlayGameServices.isSignedIn())
			{
                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_22", true);
				PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_23", 1);
				PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_24", 1);
				PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_12", 1);
			}
		}
		// Another 5000 goes to the winner only if entry 79 holds exactly 5500 World Cup points,
		// making 13700.
		if (resScript.currentWCPlace == 79 && results.contestList[79].wcPoints == 5500)
		{ 
			ok5.SetActive (true); 
			money += 5000; 
		}
		
		// Experience
		if (resScript.pl.iexp.isActiveAndEnabled)
			resScript.pl.iexp.gameObject.SetActive(false);
		resScript.pl.iexp.bStars = false;
		// Under 1500 cash the player gets a flat 50 experience. Otherwise it is 5 percent, so
		// 13700 gives 685.
		resScript.pl.iexp.exp += (money < 1500) ? 50 : Mathf.FloorToInt(money * 0.05f);
		resScript.pl.iexp.gameObject.SetActive(true);
		
		Helpers.saveCash(money);
		cashTxt.text = money.ToString();
	}
}
