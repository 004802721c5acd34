/*
 * Shows the end-of-cup reward box. Start reads the player's cup place from the results component,
 * ticks stacked reward tiers, unlocks achievements for cup type 0, and adds the cash to the saved
 * balance. It then replays the experience popup with the new amount.
 */
using UnityEngine;


using UnityEngine.UI;
using Prime31;

public class CupFinalBox : MonoBehaviour 
{
	public Text title;
	public GameObject ok1;
	public GameObject ok2;
	public GameObject ok3;
	public GameObject ok4;
	public GameObject ok5;
	public Text cashTxt;
	
	void Start()
	{
		results resScript = GameObject.Find("Jumping Canvas").GetComponent<results>();
		
		title.text = starter.cupNames[results.cupType] + " Final Results";
		
		int money = 100;
		if (PlayGameServices.isSignedIn() && results.cupType == 0)
		{
            PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_07", true);
            PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_08", 1);
		}
		
		// The contestList entry at the player's place must have scored any cup points for the
		// first tier.
		if (results.contestList[resScript.currentCupPlace].cupPoints > 0) 
		{ 
			ok1.SetActive (true); 
			money += 100; 
		}
		// Tiers stack on a larger-is-better place. Place 79 with cup points gives
		// 100+100+300+500+800+1000+1600 = 4400 cash.
		if (resScript.currentCupPlace > 49) 
		{ 
			ok2.SetActive (true); 
			money += 300; 
		}
		if (resScript.currentCupPlace > 69) 
		{ 
			ok3.SetActive (true); 
			money += 500; 
		}
		if (resScript.currentCupPlace > 76) 
		{ 
			ok4.SetActive (true); 
			money += 800;
		}
		if (resScript.currentCupPlace > 77) 
		{ 
			ok4.SetActive (true); 
			money += 1000; 
		}
		if (resScript.currentCupPlace == 79) 
		{ 
			ok5.SetActive (true); 
			money += 1600; 
			if (PlayGameServices.isSignedIn() && results.cupType == 0)
			{
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_09", true);
				PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_10", 1);
				PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_11", 1);
				PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_12", 1);
			}
		}
		
		// Experience
		if (resScript.pl.iexp.isActiveAndEnabled)
			resScript.pl.iexp.gameObject.SetActive(false);
		resScript.pl.iexp.bStars = false;
		// Under 1000 cash the player gets a flat 20 experience. Otherwise it is 3 percent, so 4400
		// gives 132.
		resScript.pl.iexp.exp += (money < 1000) ? 20 : Mathf.FloorToInt(money * 0.03f);
		resScript.pl.iexp.gameObject.SetActive(true);
		
		Helpers.saveCash(money);
		cashTxt.text = money.ToString();
	}
}
