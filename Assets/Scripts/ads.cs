/*
 * Persistent singleton that keeps the screen awake, maps the Android back key onto whichever UI
 * button is showing, and runs AdMob banner and interstitial ads alongside Google Play billing.
 * Start subscribes the handlers and then initializes billing, whose result leads to an inventory
 * query. The inventory result either removes ads or requests the first banner, and it unlocks
 * purchased suits in starter's arrays. The static bRemoveTrue flag silences showFull and
 * bannerHide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class ads : MonoBehaviour
{
	
/// <summary>
/// Set once the ad-removal product is confirmed purchased, and reset to false by billing or
/// inventory errors, so ads return when ownership cannot be checked.
/// </summary>
public static bool bRemoveTrue;
	
public bool purchasesNotLoaded = true, purchasesLoaded = false;
	
/// <summary>
/// adLoaded follows the banner, while loadingFull and fullFailed follow the pending interstitial
/// request and are cleared by its success or failure events.
/// </summary>
public bool adLoaded = false, fullFailed = false, loadingFull = false;
	
/// <summary>
/// Starts at 0, so with no prior display the first interstitial needs more than 200 seconds since
/// startup.
/// </summary>
public float lastShowedFull;
	
public int stDefault;
	
/// <summary>
/// Time of the last banner request; bannerHide waits 60 seconds from it before asking again.
/// </summary>
public float lastLoaded;	
	
public int currentlyPickedSuit;
	
public List<boughtInfo> userBoughtInfo = new List<boughtInfo>();

	public static ads _this = null;

	void Start()
	{
		_this = this;
		DontDestroyOnLoad (gameObject);

		// The system sleep setting is saved before it is overridden, so OnApplicationQuit can
		// restore it.
		stDefault = SleepTimeout.SystemSetting;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		//AdMob
		AdMob.receivedAdEvent += receiveAd;
		AdMob.failedToReceiveAdEvent += receiveAdFail;
		AdMob.interstitialReceivedAdEvent += receiveFull;
		AdMob.interstitialFailedToReceiveAdEvent += receiveFullFail;
		
		//Billing
		GoogleIABManager.billingSupportedEvent += billingOK;
		GoogleIABManager.billingNotSupportedEvent += billingERROR;
		GoogleIABManager.queryInventorySucceededEvent += inventoryOK;
		GoogleIABManager.queryInventoryFailedEvent += inventoryERROR;
		GoogleIABManager.purchaseFailedEvent += purchaseERROR;
		GoogleIABManager.purchaseSucceededEvent += purchaseOK;
		
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
	}
	
	
	void OnApplicationQuit()
	{
		Screen.sleepTimeout = stDefault;
	}
    
    
    /// <summary>
    /// GameObject.Find only returns active objects, so each check asks which screen is showing. On
    /// scene 0 the back key quits from the start menu and otherwise presses Back Button. In other
    /// scenes it tries unpause, then exit, then pause, and presses only the first one found.
    /// </summary>
    void Update()
    {
    	if(Input.GetKeyDown(KeyCode.Escape))
		{
    		if(Application.loadedLevel == 0)
			{
    			if(GameObject.Find("StartMenu"))
				{
    				Application.Quit();
    			}
				else
				{
    				if(GameObject.Find("Back Button"))
					{
    					GameObject.Find("Back Button").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    				}
    			}
    		}
			else
			{
    			if(GameObject.Find("UnpauseBtn"))
				{
    				GameObject.Find("UnpauseBtn").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                }
				else if(GameObject.Find("ExitButton"))
				{
     				GameObject.Find("ExitButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    			}
				else if(GameObject.Find("PauseBtn"))
				{
    				GameObject.Find("PauseBtn").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    			}
    		}
    	}
    }
    
    

	IEnumerator screens()
	{
		Application.CaptureScreenshot("Screenshot_" + Time.time + ".png", 3);
		yield return null;
	}

	/// <summary>
	/// adLoaded is cleared and the request time is stamped before the call, so bannerHide's
	/// 60-second wait counts from the request; receiveAd sets adLoaded later.
	/// </summary>
	void newBanner()
	{
		adLoaded = false;
		lastLoaded = Time.realtimeSinceStartup;
		
		if(GameObject.Find("AdmobInfo"))
			GameObject.Find("AdmobInfo").GetComponent<UnityEngine.UI.Text>().text += "Ładowanie bannera\n";
		
		AdMob.createBanner("YOUR_ADMOB_PHONE_BANNER_ID", "YOUR_ADMOB_TABLET_BANNER_ID", AdMobBanner.SmartBanner, AdMobLocation.BottomCenter);
	}

	void newFull()
	{
		fullFailed = false;
		loadingFull = true;
		AdMob.requestInterstitial("YOUR_ADMOB_PHONE_INTERSTITIAL_ID", "YOUR_ADMOB_TABLET_INTERSTITIAL_ID");
	}
	
	/// <summary>
	/// A ready interstitial is shown at most once per 200 seconds; 150 seconds after the last
	/// display, nothing happens. When none is ready and no request is in flight, a new one is
	/// requested once 40 seconds have passed since the last display.
	/// </summary>
	public void showFull()
	{
		if(!bRemoveTrue)
		{
			if(AdMob.isInterstitialReady())
			{
				if(Time.realtimeSinceStartup - lastShowedFull > 200)
				{
					lastShowedFull = Time.realtimeSinceStartup;
					AdMob.displayInterstitial();
				}
			}
			else
			{
				if((fullFailed && !loadingFull) || (!AdMob.isInterstitialReady() && !loadingFull))
				{
					if(Time.realtimeSinceStartup - lastShowedFull > 40)
					{
						newFull();
					}
				}
			}
		}
	}

	void receiveAd()
	{
		adLoaded = true;
		
		if(GameObject.Find("AdmobInfo"))
			GameObject.Find("AdmobInfo").GetComponent<UnityEngine.UI.Text>().text += "Reklama załadowana\n";
	}

	void receiveAdFail(string info)
	{
		adLoaded = false;
		
		if(GameObject.Find("AdmobInfo"))
		{
			GameObject.Find("AdmobInfo").GetComponent<UnityEngine.UI.Text>().text += "Błąd:" + info + "\n";
		}
	}
	
	void receiveFull()
	{
		fullFailed = false;
		loadingFull = false;
	}
	
	void receiveFullFail(string info)
	{
		fullFailed = true;
		loadingFull = false;
	}

	/// <summary>
	/// When asked to show, with no loaded banner and more than 60 seconds since the last request,
	/// it creates a new banner. In every other case the hide or show goes to the existing banner,
	/// so hide=false 30 seconds after a request only unhides it.
	/// </summary>
	public void bannerHide(bool hide)
	{
		if(!bRemoveTrue)
		{
			if(!hide && !adLoaded && Time.realtimeSinceStartup - lastLoaded > 60)
			{
				newBanner();
			}
			else
				AdMob.hideBanner(hide);
		}
	}
	
	
	
	/// <summary>
	/// Unavailable billing is treated as ads not removed, so a banner is requested.
	/// </summary>
	void billingERROR(string error)
	{
		bRemoveTrue = false;
		purchasesNotLoaded = true;
		
		newBanner();
		
		if(GameObject.Find("AdmobInfo"))
			GameObject.Find("AdmobInfo").GetComponent<UnityEngine.UI.Text>().text += "Billing error: " + error + "\n";
	}
	
	void billingOK()
	{
		// One ad-removal product plus suits 31 to 45 and 61 to 80. The digits after the
		// 15-character prefix are the suit number that the inventory and purchase handlers parse.
		string[] skus = {	"adsremove_skijump",
							"kombinezon2015_31",
							"kombinezon2015_32",
							"kombinezon2015_33",
							"kombinezon2015_34",
							"kombinezon2015_35",
							"kombinezon2015_36",
							"kombinezon2015_37",
							"kombinezon2015_38",
							"kombinezon2015_39",
							"kombinezon2015_40",
							"kombinezon2015_41",
							"kombinezon2015_42",
							"kombinezon2015_43",
							"kombinezon2015_44",
							"kombinezon2015_45",
							
							"kombinezon2015_61",
							"kombinezon2015_62",
							"kombinezon2015_63",
							"kombinezon2015_64",
							"kombinezon2015_65",
							"kombinezon2015_66",
							"kombinezon2015_67",
							"kombinezon2015_68",
							"kombinezon2015_69",
							"kombinezon2015_70",
							"kombinezon2015_71",
							"kombinezon2015_72",
							"kombinezon2015_73",
							"kombinezon2015_74",
							"kombinezon2015_75",
							"kombinezon2015_76",
							"kombinezon2015_77",
							"kombinezon2015_78",
							"kombinezon2015_79",
							"kombinezon2015_80"};
		
		GoogleIAB.queryInventory(skus);
		
		if(GameObject.Find("AdmobInfo"))
			GameObject.Find("AdmobInfo").GetComponent<UnityEngine.UI.Text>().text += "Billing OK\n";
	}
	
	void inventoryERROR(string error)
	{
		bRemoveTrue = false;
		purchasesNotLoaded = true;
		
		newBanner();
		
		if(GameObject.Find("AdmobInfo"))
			GameObject.Find("AdmobInfo").GetComponent<UnityEngine.UI.Text>().text += "Bad inventory: " + error + "\n";
	}
	
	/// <summary>
	/// Works in two passes: product details first build userBoughtInfo, then owned purchases set
	/// the ad flag or mark suits bought. The prefix is stripped to get the suit number, so
	/// kombinezon2015_42 gives 42, which maps to slot 41 in the kaski, kombi and narty arrays.
	/// </summary>
	void inventoryOK(List<GooglePurchase> gp_list, List<GoogleSkuInfo> ginfo_list)
	{
		purchasesLoaded = true;
		if(GameObject.Find("AdmobInfo"))
			GameObject.Find("AdmobInfo").GetComponent<UnityEngine.UI.Text>().text += "Inventory OK\n";
		
		foreach(GoogleSkuInfo ginfo in ginfo_list)
		{
			if(ginfo.productId != "adsremove_skijump" && ginfo.productId.Substring(0,15) == "kombinezon2015_")
			{
				int parsedInt = int.Parse(ginfo.productId.Substring(15));
				
				userBoughtInfo.Add(new boughtInfo(parsedInt,ginfo.title,false,ginfo.price));
			}
		}
		
		foreach(GooglePurchase gp in gp_list)
		{
			//Debug print
			if(GameObject.Find("AdmobInfo"))
				GameObject.Find("AdmobInfo").GetComponent<UnityEngine.UI.Text>().text +=
				"A:Produkt:" + gp.productId + " - " + gp.purchaseState.ToString() + " - " + (int)gp.purchaseState + "\n";
			
			
			if(gp.productId == "adsremove_skijump" && gp.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
			{
				bRemoveTrue = true;
				PlayerPrefs.SetInt("adsremoved", 1);
				
				if(adLoaded)
				{
					AdMob.destroyBanner();
					adLoaded = false;
				}
				continue;
			}
			
			if(gp.productId.Substring(0,15) == "kombinezon2015_" && gp.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
			{
				int komIndex = int.Parse(gp.productId.Substring(15));
				// The lookup relies on the first loop having added this suit's entry from its
				// product details.
				int itsIndex = userBoughtInfo.FindIndex(x => x.index == komIndex);
				
				userBoughtInfo[itsIndex].bought = true;
				
				starter.kaski[komIndex-1] = 1;
				starter.kombi[komIndex-1] = 1;
				starter.narty[komIndex-1] = 1;
			}
		}
		
		starter.saveKaski();
		starter.saveKombi();
		starter.saveNarty();
		
		// When no ad-removal purchase is among the owned items, the saved flag is cleared and the
		// first banner is requested here.
		if(!bRemoveTrue)
		{
			PlayerPrefs.SetInt("adsremoved", 0);
			
			if(GameObject.Find("AdmobInfo"))
				GameObject.Find("AdmobInfo").GetComponent<UnityEngine.UI.Text>().text += "Ads not removed\n";
			
			newBanner();
		}
	}
	
	/// <summary>
	/// Handles one completed purchase the way inventoryOK handles owned ones. For a suit, it also
	/// switches an open BuySuits dialog to a thank-you state with only its back button shown. The
	/// three arrays are saved whatever was bought.
	/// </summary>
	void purchaseOK(GooglePurchase gp)
	{
		if(gp.productId == "adsremove_skijump" && gp.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
		{
			if(adLoaded)
			{
				AdMob.destroyBanner();
				adLoaded = false;
			}
			
			bRemoveTrue = true;
			PlayerPrefs.SetInt("adsremoved", 1);
		}
		else
		{
			if(gp.productId.Substring(0,15) == "kombinezon2015_" && gp.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
			{
				int komIndex = int.Parse(gp.productId.Substring(15));
				int itsIndex = userBoughtInfo.FindIndex(x => x.index == komIndex);
				
				userBoughtInfo[itsIndex].bought = true;
				
				starter.kaski[komIndex-1] = 1;
				starter.kombi[komIndex-1] = 1;
				starter.narty[komIndex-1] = 1;
				
				if(GameObject.Find("BuySuits"))
				{
					GameObject.Find("BuySuits").transform.FindChild("Image/BoughtText").GetComponent<UnityEngine.UI.Text>().text = "Thank you for your purchase.";
					GameObject.Find("BuySuits").transform.FindChild("Image/OK").gameObject.SetActive(false);
					GameObject.Find("BuySuits").transform.FindChild("Image/Cancel").gameObject.SetActive(false);
					GameObject.Find("BuySuits").transform.FindChild("Image/BackButton").gameObject.SetActive(true);
				}
			}
		}
		starter.saveKaski();
		starter.saveKombi();
		starter.saveNarty();
			
		if(GameObject.Find("AdmobInfo"))
			GameObject.Find("AdmobInfo").GetComponent<UnityEngine.UI.Text>().text += 
			"B:Produkt:" + gp.productId + "\n";
	}
	
	void purchaseERROR(string error, int code)
	{
		
	}

	public void sendScoreToGoogle(float dis)
	{
		if(PlayGameServices.isSignedIn())
		{
			// Distance is sent in hundredths, so 123.456 becomes 12346. The leaderboard is
			// starter.leads at 55 minus the scene index, so scene 20 uses leads[35].
			int distance = Mathf.RoundToInt(dis*100);
			PlayGameServices.submitScore(starter.leads[55-Application.loadedLevel], distance, string.Empty);
		}
	}

	/// <summary>
	/// Adds to the running online total only after gpg has loaded it, then submits the total and
	/// caches it in PlayerPrefs.
	/// </summary>
	public void googleOnlineScore(int score)
	{
		if(PlayGameServices.isSignedIn())
		{
			if(gpg.scoreFromLeadLoaded)
			{
				gpg.onlinePoints += score;
				PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", gpg.onlinePoints, string.Empty);
				PlayerPrefs.SetInt("leadScore", gpg.onlinePoints);
			}
		}
	}

}
