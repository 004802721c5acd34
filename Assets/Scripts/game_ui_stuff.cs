/*
 * Button and slider handlers for menu and in-game UI. Each mode starter first calls resetAll,
 * which clears the static run state in player, results and server. It then sets its own mode flag
 * and loads the first hill scene of that mode. The class also animates the jump-accuracy bar,
 * switches resolution and physics step, pauses through timeScale and opens external links.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class game_ui_stuff : MonoBehaviour 
{

	public static bool poorPerformance = false;

	public RectTransform jumpBarContainer, jumpBar;
	public Slider senseSlide;
	
	/// <summary>
	/// Base resolution that halfRes and fullRes scale from.
	/// </summary>
	public static Vector2 startRes;
	
	void Start()
	{
		if(senseSlide)
		{
			senseSlide.value = player.touchSense;
		}
	}
	
	public void showJumpAcc(float acc)
	{
		StartCoroutine(sja(acc));
	}
	
	/// <summary>
	/// Fades the bar in over 0.2 s, then over 0.5 s grows it from 20 to 500*acc wide while tinting
	/// it green. It holds for 2 s and fades out over 0.5 s. An acc of 0.8 gives a width of 400, and
	/// anything under 0.04 stays at the floor of 20. Timing uses scaled deltaTime, so a paused game
	/// freezes the animation.
	/// </summary>
	IEnumerator sja(float acc)
	{

		CanvasGroup jbc_cg = jumpBarContainer.GetComponent<CanvasGroup>();
		Image jb_img = jumpBar.GetComponent<Image>();
		
		yield return null;
		
		float startTime = 0;
		
		while(startTime < 1)
		{
			jbc_cg.alpha = Mathf.Lerp(0,1,startTime);
			startTime += Time.deltaTime*5;
			yield return null;
		}
		jbc_cg.alpha = 1;
		
		startTime = 0;
		int barWidth = Mathf.RoundToInt(500*acc);
		
		if(barWidth < 20)
			barWidth = 20;
		
		while(startTime < 1)
		{
			jb_img.color = Color.Lerp(Color.white,Color.green,startTime);
			jumpBar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,Mathf.Lerp(20,barWidth,startTime));
			startTime += Time.deltaTime*2;
			yield return null;
		}
		jb_img.color = Color.green;
		
		startTime = 0;
		while(startTime < 2)
		{
			startTime += Time.deltaTime;
			yield return null;
		}
		
		startTime = 0;
		while(startTime < 1)
		{
			jbc_cg.alpha = Mathf.Lerp(1,0,startTime);
			startTime += Time.deltaTime*2;
			yield return null;
		}
		jbc_cg.alpha = 0;
	}
	
	/// <summary>
	/// Does nothing during a multiplayer game. With reset=true the scene reloads from round 0 with
	/// the contest off; with reset=false the round is kept and the contest stays on.
	/// </summary>
	public void restart(bool reset = true)
	{
		if(server._this.bMultiGame) return;
		
		results.playerNumber = 0;
		player.bPaused = false;
		Time.timeScale = 1;
		
		if(reset)
			results.round = 0;
		results.contestOn = !reset;
			
		if(ads._this)
		{
			ads._this.bannerHide(false);
		}

		Application.LoadLevel(Application.loadedLevel);
	}

	public void main()
	{
		if(ads._this)
		{
			ads._this.bannerHide(false);
		}

		Time.timeScale = 1;
		
		Application.LoadLevel(0);
	}
	
	public void lvlLoad(int lvl)
	{
		resetAll(false, false);

		Application.LoadLevel(lvl);
	}
	
	public void lvlTut()
	{
		resetAll(false, false);
		seenTut();
		
		player.tutorial = true;
		
		Application.LoadLevel(28);
	}
	
	public void seenTut()
	{
		PlayerPrefs.SetInt("didISeeNewTutorial",1);
	}
	
	public void ratedGame()
	{
		Helpers.saveCash(5000); //for rating
		PlayerPrefs.SetInt("didIRateGame", 1);
	}
	
	public void notRatedGame()
	{
		PlayerPrefs.SetInt("didIRateGame", 1);
	}

	public void wcStart()
	{
		resetAll(true, false);
		
		Application.LoadLevel(results.wcHillsList[0].index);
	}
	
	public void cupStart(int cupIndex)
	{
		resetAll(false,true);
		
		// cupHillsList is read only after changeCup(cupIndex) has run.
		results.changeCup(cupIndex);
		
		Application.LoadLevel(results.cupHillsList[0].index);
	}
	
	public void flyStart()
	{
		// resetAll must run before the mode flag is set, because it clears isFly and bTeamCon.
		resetAll(false, false);
		results.isFly = true;
		
		Application.LoadLevel(results.flyHillsList[0].index);
	}
	
	public void twcStart()
	{
		resetAll(true, false);
		results.bTeamCon = true;
		
		Application.LoadLevel(results.twcHillsList[0].index);
	}
	
	/// <summary>
	/// Puts all shared run state back to its defaults; the optional hill positions default to 0.
	/// </summary>
	public void resetAll(bool isWC, bool isCup, int cwch = 0, int cch = 0, int cfh = 0, int ctwch = 0)
	{
		player.tutorial = false;
		player.bPaused = false;
		Time.timeScale = 1;
		results.playerNumber = 0;
		results.round = 0;
		results.contestOn = false;
		
		results.isWC = isWC;
		results.isCup = isCup;
		results.isFly = false;
		results.bTeamCon = false;
		results.currentWCHill = cwch;
		results.currentCupHill = cch;
		results.currentFlyHill = cfh;
		results.currentTWCHill = ctwch;
		server._this.bMultiGame = false;
	}
	
	public void senseChange()
	{
		player.touchSense = senseSlide.value;
		
		PlayerPrefs.SetFloat("controlsSensitivity", player.touchSense);
	}
	
	public void quit()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Scales to 75% of startRes, so 1920x1080 becomes 1440x810. It also lengthens the physics step
	/// from 0.01 to 0.03 s, which is about 33 steps per second instead of 100.
	/// </summary>
	public void halfRes()
	{
		Screen.SetResolution(
				Mathf.RoundToInt(startRes.x * 0.75f), 
				Mathf.RoundToInt(startRes.y * 0.75f), 
				true);
		
		Time.fixedDeltaTime = 0.03f;
		poorPerformance = true;
	}
	
	public void fullRes()
	{
		Screen.SetResolution(
				Mathf.RoundToInt(startRes.x), 
				Mathf.RoundToInt(startRes.y), 
				true);
		
		Time.fixedDeltaTime = 0.01f;
		poorPerformance = false;
	}
	
	/// <summary>
	/// timeScale 0 stops physics and scaled time, and player.bPaused mirrors the state.
	/// </summary>
	public void pauseGame(bool pause)
	{
		if(pause)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}

		player.bPaused = pause;
	}

	public void loadWC()
	{
		resetAll(true, false);
		results.loadWorldCup();
	}
	
	public void multiStart()
	{
		// The coroutine is started on the server component, so it runs under serverObject rather
		// than this UI object.
		GameObject.Find("serverObject").GetComponent<server>().StartCoroutine(GameObject.Find("serverObject").GetComponent<server>().multiGO());
	}
	
	public void goToUrl(string url)
	{
		Application.OpenURL(url);
	}

	//FACEBOOK
	public void fbGo()
	{
		// Opens the page in the native app when its package is installed, otherwise in the
		// browser.
		if(checkPackageAppIsPresent("com.facebook.katana"))
		{
			Application.OpenURL("fb://profile/YOUR_FACEBOOK_PAGE_ID");
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/examplegamepage");
		}
	}
	
	/// <summary>
	/// Walks Android's installed package list through JNI and returns true on an exact packageName
	/// match; each list element is disposed after it is read.
	/// </summary>
	bool checkPackageAppIsPresent(string package)
	{
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages",0);
		int size = installedPackages.Call<int>("size");
		for (int i = 0; i < size; i++) {
			AndroidJavaObject jo = installedPackages.Call<AndroidJavaObject>("get",i);
			string pkg= jo.Get<string>("packageName"); // the attribute 'packageName contains the package value. Same as in the java program by calling "jo.packageName"
			jo.Dispose();
			if (pkg.CompareTo(package) == 0) {
				return true;	
			}
		}
		return false;
	}
	
	//SHOP
	public void shopGo(string id)
	{
		// The market scheme opens the store listing for the given package id.
		Application.OpenURL("market://details?id=" + id);
	}
	
}
