/*
 * Handles Play Games sign-in and loads the player's total from one leaderboard. Start subscribes
 * to the GPGManager events, and OnDestroy removes them so a destroyed menu gets no callbacks. Only
 * the first instance in a run tries silent sign-in; later ones just restore the button state. The
 * score handler sets onlinePoints and scoreFromLeadLoaded, and ads.googleOnlineScore waits on that
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;


public class gpg : MonoBehaviour
{

	public GameObject leaderboardBtn, achievementBtn, gplusBtn;
	public static bool scoreFromLeadLoaded = false;
	public static string playerID;
	public static int onlinePoints;

	/// <summary>
	/// Static, so it stays false across scene reloads after the first Start.
	/// </summary>
	public static bool firstTime = true;
	
	void Start()
	{
		GPGManager.authenticationSucceededEvent += authSuccess;
		GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
		if(firstTime)
		{
			PlayGameServices.attemptSilentAuthentication();
			firstTime = false;
		}
		else
		{
			if(PlayGameServices.isSignedIn())
			{
				gplusBtn.SetActive(false);
				leaderboardBtn.SetActive(true);
				achievementBtn.SetActive(true);
				
				if(!scoreFromLeadLoaded)
				{
					PlayGameServices.loadScoresForLeaderboard("YOUR_LEADERBOARD_ID",GPGLeaderboardTimeScope.AllTime,true,true);
				}
			}
		}
	}

	void OnDestroy()
	{
		GPGManager.authenticationSucceededEvent -= authSuccess;
		GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
	}

	public void singIn()
	{
		PlayGameServices.authenticate();
	}

	public void leads()
	{
		PlayGameServices.showLeaderboards();
	}
	
	public void achievs()
	{
		PlayGameServices.showAchievements();
	}


	/// <summary>
	/// Swaps the sign-in button for the leaderboard and achievement buttons, keeps a non-null
	/// player id and requests scores if they are not loaded yet.
	/// </summary>
	public void authSuccess(string info)
	{
		gplusBtn.SetActive(false);
		leaderboardBtn.SetActive(true);
		achievementBtn.SetActive(true);
		
		GPGPlayerInfo playerInfo = PlayGameServices.getLocalPlayerInfo();
		
		if(playerInfo.playerId != null)
		{
			playerID = playerInfo.playerId;
		}
		
		if(!scoreFromLeadLoaded)
		{
			PlayGameServices.loadScoresForLeaderboard("YOUR_LEADERBOARD_ID",GPGLeaderboardTimeScope.AllTime,true,true);
		}
	}
	

	private void loadScoresFailedEvent( string leaderboardId, string error )
	{		
		// A failed load prompts sign-in again only when the player is signed out.
		if(!PlayGameServices.isSignedIn())
		{
			PlayGameServices.authenticate();
		}
	}
	
	private void loadScoresSucceededEvent( List<GPGScore> scores )
	{
		// An empty list counts as this leaderboard and falls back to the cached PlayerPrefs total.
		// Otherwise onlinePoints comes from the entry matching playerID and keeps its old value
		// when none matches. The load counts as done either way, and other leaderboards are
		// ignored.
		string leaderId = scores.Count > 0 ? scores[0].leaderboardId : "YOUR_LEADERBOARD_ID";
		
		if(leaderId == "YOUR_LEADERBOARD_ID" && scores.Count == 0)
		{
			onlinePoints = PlayerPrefs.GetInt("leadScore", 0);
			scoreFromLeadLoaded = true;
		}
		else if(leaderId == "YOUR_LEADERBOARD_ID")
		{
			foreach(GPGScore score in scores)
			{
				if(playerID == score.playerId)
				{
					onlinePoints = (int)score.value;
					PlayerPrefs.SetInt("leadScore", onlinePoints);
				}
			}
			scoreFromLeadLoaded = true;
		}
	}

}
