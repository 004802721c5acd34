/*
 * Shows the end-of-contest reward box and pays the player for one contest. Start reads the
 * player's place and the contest flags from the results component on "Jumping Canvas" and ticks
 * reward markers. It adds up the cash, unlocks Play Games achievements and, in an online game,
 * submits a leaderboard score. It then replays the experience popup with the earned amount and
 * saves both cash and experience through Helpers.
 */
using UnityEngine;


using UnityEngine.UI;
using Prime31;

public class ContestFinalBox : MonoBehaviour 
{
	public Text title;
	public GameObject ok1;
	public GameObject ok2;
	public GameObject ok3;
	public GameObject ok4;
	public GameObject ok5;
	public Text cashTxt;
	
	/// <summary>
	/// Leaderboard points by online place: index 0 is 1st place (100 points), and the last entry is
	/// 30th (1 point).
	/// </summary>
	int[] onlinePts = { 100, 80, 60, 50, 45, 40, 36, 32, 29, 26, 24, 22, 20, 18, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 };
	
	void Start()
	{
		results resScript = GameObject.Find("Jumping Canvas").GetComponent<results>();
		
		title.text = starter.hillNames[Application.loadedLevel] + " K" + resScript.kPoint.ToString() + " Final Results";
		
		// The base award, and each tier below it, is doubled in a team contest, so a team base is
		// 100 instead of 50.
		int money = 50 * (results.bTeamCon ? 2 : 1);
		int yourPlace = resScript.currentContestPlace;
		// Offline, a larger currentContestPlace earns more, with 79 (team: 19) as the top award.
		// Online, the scale is reversed and 1 is best. Example offline individual place 79, if it
		// also clears both qualification thresholds: 50+50+100+200+400+600 = 1400.
		if (server._this && !server._this.bMultiGame)
		{
			if (yourPlace >= results.playersOutQuali) { ok1.SetActive (true); money += 50 * (results.bTeamCon ? 2 : 1); }
			if (yourPlace >= results.playersOutFirst) { ok2.SetActive (true); money += 100 * (results.bTeamCon ? 2 : 1); }
			if (results.bTeamCon)
			{
				// Tiers stack, so team place 19 collects 500+700+1000 on top of the earlier
				// awards.
				if (yourPlace >= 17) { ok3.SetActive (true); money += 500; }
				if (yourPlace >= 18) { ok3.SetActive (true); money += 700; }
				if (yourPlace == 19) 
				{ 
					ok4.SetActive (true); 
					money += 1000;
					if (PlayGameServices.isSignedIn() && results.isWC)
					{
                        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_01", true);
					}
				}
			}
			else
			{
				if (yourPlace >= 77) { ok3.SetActive (true); money += 200; }
				if (yourPlace >= 78) { ok3.SetActive (true); money += 400; }
				if (yourPlace == 79) 
				{ 
					ok4.SetActive (true); 
					money += 600;
					if (PlayGameServices.isSignedIn())
					{
						if (!results.isWC && !results.isCup)
						{
                            PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_02", true);
						}
						else
						{
							if (results.isWC) 
							{ 
                                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_03", true);
							}
							if (results.isCup && results.cupType == 0)
							{ 
                                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_04", true);
							}
							if (results.isWC && resScript.kPoint >= 170)
							{
								PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_05", true);
							}
						}
					}
				}
			}
		}
		else
		{
			// Online. Calculate score and send it.
			int onGSPts = 0;
			// The range check keeps the array index valid. Places outside 1..30 submit no score.
			// Place 1 reads onlinePts[0] = 100.
			if (yourPlace <= onlinePts.Length && yourPlace > 0) onGSPts = onlinePts[yourPlace - 1];
			
			transform.FindChild("Info Box/Image/Text (1)").GetComponent<Text>().text = "Reach first 30";
			transform.FindChild("Info Box/Image/Text (2)").GetComponent<Text>().text = "Reach first 10";
			// The online tiers also stack. Place 1 in a non-team game earns
			// 50+200+400+500+700+1200 = 3050.
			if (yourPlace <= 30) { ok1.SetActive (true); money += 200; }
			if (yourPlace <= 10) { ok2.SetActive (true); money += 400; }
			if (yourPlace <= 3) { ok3.SetActive (true); money += 500; }
			if (yourPlace <= 2) { ok3.SetActive (true); money += 700; }
			if (yourPlace == 1) { ok4.SetActive (true); money += 1200; }
			
			if (onGSPts > 0)
			{	
				ads._this.googleOnlineScore(onGSPts);
			}
			if (PlayGameServices.isSignedIn())
			{
                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_06", true);
			}
		}
		
		if (results.recordJump) 
		{
			ok5.SetActive (true); money += 500;
		}
		
		// Experience
		if (resScript.pl.iexp.isActiveAndEnabled)
			resScript.pl.iexp.gameObject.SetActive(false);
		resScript.pl.iexp.bStars = false;
		// Below 500 cash the player gets a flat 10 experience. Otherwise it is 2 percent, so 1400
		// cash gives floor(28.0) = 28.
		resScript.pl.iexp.exp += (money < 500) ? 10 : Mathf.FloorToInt(money * 0.02f);
		resScript.pl.iexp.gameObject.SetActive(true);
		// Saves the popup's accumulated exp value, which saveExp adds to the stored total.
		Helpers.saveExp(resScript.pl.iexp.exp);
		
		// Cash is added to the stored balance, not written over it.
		Helpers.saveCash(money);
		cashTxt.text = money.ToString();
	}
}
