/*
 * Persists cash and experience in PlayerPrefs, each stored next to a salted hash from
 * starter.Md5Sum. Every load recomputes that hash. If it does not match, the value is reset to its
 * default and written back. Each save first loads, and so checks, the current value, then adds the
 * change and rewrites both keys. Experience keys carry a season code, and saveExp also works out
 * the player level and triggers the level-up popup.
 */
using UnityEngine;

using System.Security.Cryptography;
using System;
using System.Text;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


using UnityEngine.UI;

public class Helpers : MonoBehaviour 
{
	// Saved data
	public static int playerLevel = 1;
	
	/// <summary>
	/// Serializes with BinaryFormatter and Base64-encodes the stream's whole internal buffer.
	/// </summary>
	public static string ObjectToStr<T>(T _saveMe) 
	{
		BinaryFormatter _bf = new BinaryFormatter();
		MemoryStream _ms = new MemoryStream();
		_bf.Serialize(_ms, _saveMe);
		return Convert.ToBase64String(_ms.GetBuffer());
	}
	
	/// <summary>
	/// Returns null for null or empty input, for bad Base64 or data, and for a result that is not a
	/// T.
	/// </summary>
	public static T StrToObject<T>(string _data) where T : class
	{
		if (!string.IsNullOrEmpty (_data))
		{
			BinaryFormatter _bf = new BinaryFormatter();
			try {
				MemoryStream _ms = new MemoryStream( Convert.FromBase64String(_data) );
				return _bf.Deserialize(_ms) as T;
			}
			catch (Exception)
			{
				return null;
			}
		}
		
		return null;
	}
	
	public static int loadCash()
	{
		// 100 is both the default for new players and the value restored after a hash mismatch.
		int loadedCash = 100;
		
		if (PlayerPrefs.HasKey ("earnedHash"))
		{
			string md5Hash = PlayerPrefs.GetString ("earnedHash");
			// The stored amount is accepted only if hashing it with the salt reproduces the saved
			// hash.
			int storedCash = PlayerPrefs.GetInt ("earnedCash", loadedCash);
			string myHash = starter.Md5Sum (storedCash.ToString() + "--YOUR_CASH_SALT");
			
			if (md5Hash == myHash)
			{
				loadedCash = storedCash;
			}
			else
			{
				// Hacked and will restore back to default 100 credits for noobs.
				PlayerPrefs.SetInt ("earnedCash", loadedCash);
				PlayerPrefs.SetString ("earnedHash", starter.Md5Sum (loadedCash.ToString () + "--YOUR_CASH_SALT"));
				if (GameObject.Find("CreditsText"))
					GameObject.Find ("CreditsText").GetComponent<Text> ().text = loadedCash.ToString ();
			}
		}
		else
		{
			// Fresh player started playing this game
			PlayerPrefs.SetString ("earnedHash", starter.Md5Sum (loadedCash.ToString () + "--YOUR_CASH_SALT"));
		}
		
		return loadedCash;
	}
	
	public static void saveCash(int cash)
	{
		int curCash = loadCash() + cash;
		
		// Spending more than the balance leaves zero, never a negative value.
		if (curCash < 0) curCash = 0;
		
		PlayerPrefs.SetString ("earnedHash", starter.Md5Sum (curCash.ToString () + "--YOUR_CASH_SALT"));
		PlayerPrefs.SetInt ("earnedCash", curCash);
		
		if (GameObject.Find("CreditsText"))
			GameObject.Find ("CreditsText").GetComponent<Text> ().text = curCash.ToString ();
	}
	
	public static int loadExp()
	{
		int exp = 0;
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		string timeCode = string.Empty;
		// November and December use (Y-2000)(Y-1999), and January to October use (Y-2001)(Y-2000).
		// So each season runs from November to the next October and shares one code, and a new
		// season starts from fresh keys.
		if (month > 10)
			timeCode = (year - 2000) + string.Empty + (year - 1999);
		else
			timeCode = (year - 2001) + string.Empty + (year - 2000);
		
		if (PlayerPrefs.HasKey ("playerExperienceHash" + timeCode))
		{
			string md5Hash = PlayerPrefs.GetString ("playerExperienceHash" + timeCode);
			int storedExp = PlayerPrefs.GetInt ("playerExperienceInt" + timeCode, exp);
			string myHash = starter.Md5Sum (storedExp.ToString () + "--YOUR_EXP_SALT");
			
			if (md5Hash == myHash)
			{
				exp = storedExp;
			}
			else
			{
				// Hacked and will restore back to default
				PlayerPrefs.SetInt ("playerExperienceInt" + timeCode, exp);
				PlayerPrefs.SetString ("playerExperienceHash" + timeCode, starter.Md5Sum (exp.ToString () + "--YOUR_EXP_SALT"));
			}
			
			// For exp of at least 100, the level is ceil(sqrt(exp/100-1)/2+1). For exp 500 that is
			// ceil(2/2+1) = 2.
			int playerLvl = 
				(exp < 100) ? 1 :
					Mathf.CeilToInt(Mathf.Sqrt(exp / 100f - 1f) / 2f + 1);
			
			int nextLvlAt = 
				Mathf.CeilToInt(100 * (1 + 4 * (Mathf.Pow(playerLvl - 1, 2))));
			
			// At an exact threshold, the ceil above gives one level too few. Exp 100 yields level
			// 1 and nextLvlAt 100, so it is bumped to 2. Exp 500 yields level 2 and nextLvlAt 500,
			// so it is bumped to 3.
			if (exp == nextLvlAt && playerLvl < 50)
				playerLvl += 1;
			
			playerLevel = playerLvl;
		}
		else
		{
			// Fresh player started playing this game
			PlayerPrefs.SetString ("playerExperienceHash" + timeCode, starter.Md5Sum (exp.ToString () + "--YOUR_EXP_SALT"));
		}
		
		return exp;
	}
	
	public static void saveExp(int exp)
	{
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		string timeCode = string.Empty;
		if (month > 10)
			timeCode = (year - 2000) + string.Empty + (year - 1999);
		else
			timeCode = (year - 2001) + string.Empty + (year - 2000);
		
		// Loading first checks the stored value, so a mismatched hash resets it to 0 before the
		// gain is added.
		int curExp = loadExp() + exp;
		
		int playerLvl = 
			(curExp < 100) ? 1 :
				Mathf.CeilToInt(Mathf.Sqrt(curExp / 100f - 1f) / 2f + 1);
		
		int nextLvlAt = 
			Mathf.CeilToInt(100 * (1 + 4 * (Mathf.Pow(playerLvl - 1, 2))));
		
		if (curExp == nextLvlAt)
			playerLvl += 1;
		
		if (playerLvl > 50)
			playerLvl = 50;
		
		// The level-up popup and the playerLevel update happen only while an IngameExp instance
		// has registered itself.
		if (playerLevel < playerLvl && IngameExp.ixp)
		{
			IngameExp.ixp.LevelUp ();
			playerLevel = playerLvl;
		}
		
		if (curExp < 0) curExp = 0;
		
		PlayerPrefs.SetString ("playerExperienceHash" + timeCode, starter.Md5Sum (curExp.ToString () + "--YOUR_EXP_SALT"));
		PlayerPrefs.SetInt ("playerExperienceInt" + timeCode, curExp);
	}
}
