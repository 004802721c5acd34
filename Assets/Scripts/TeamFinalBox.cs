/*
 * Shows the team competition final reward box. Start reads the team's place, stacks cash tiers,
 * unlocks achievements, replays the experience popup and adds the cash to the stored balance.
 */
using UnityEngine;


using UnityEngine.UI;
using Prime31;

public class TeamFinalBox : MonoBehaviour 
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
		
		int money = 200;
		
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_17", true);
		}
		
		// A larger place is better, and the tiers stack. Place 10 gets 200+350 = 550.
		if (resScript.currentTeamPlace > 9) 
		{ 
			ok1.SetActive (true); 
			money += 350; 
		}
		if (resScript.currentTeamPlace > 14) 
		{ 
			ok2.SetActive (true); 
			money += 500; 
		}
		if (resScript.currentTeamPlace > 16) 
		{ 
			ok3.SetActive (true); 
			money += 800; 
		}
		if (resScript.currentTeamPlace > 17) 
		{ 
			ok3.SetActive (true); 
			money += 1200; 
		}
		if (resScript.currentTeamPlace == 19) 
		{ 
			ok4.SetActive (true); 
			money += 1800;
			if (PlayGameServices.isSignedIn())
			{
                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_18", true);
				PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_19", 1);
				PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_20", 1);
			}
		}
		// The winner gets 3000 more only with exactly 3200 team points:
		// 200+350+500+800+1200+1800+3000 = 7850.
		if (resScript.currentTeamPlace == 19 && results.teamsList[19].totalPoints == 3200)
		{ 
			ok5.SetActive (true); 
			money += 3000; 
		}
		
		// Experience
		if (resScript.pl.iexp.isActiveAndEnabled)
			resScript.pl.iexp.gameObject.SetActive(false);
		resScript.pl.iexp.bStars = false;
		// Under 1000 cash the team gets a flat 30 experience. Otherwise it is 4 percent, so 7850
		// gives 314.
		resScript.pl.iexp.exp += (money < 1000) ? 30 : Mathf.FloorToInt(money * 0.04f);
		resScript.pl.iexp.gameObject.SetActive(true);
		
		Helpers.saveCash(money);
		cashTxt.text = money.ToString();
	}
}
