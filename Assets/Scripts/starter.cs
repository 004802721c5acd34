using UnityEngine;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The main menu's script: hill, cup and leaderboard names, the owned equipment (items 1 to 80,
/// read as [index - 1]; 1 and 2 are owned from the start) and the settings restored at start.
/// </summary>
public class starter : MonoBehaviour {

	public static string[] hillNames = numbered("Hill ", 56);
	public static string[] cupNames = numbered("Cup ", 11);
	// leads[55 - level] is the leaderboard of jumping level 1..55.
	public static string[] leads = numbered("YOUR_LEADERBOARD_ID_HILL_", 55);
	public static int[] kaski = owned(), kombi = owned(), narty = owned();
	public static bool extraDiff = false;

	void Awake () {
		kaski = load("kaski");
		kombi = load("kombi");
		narty = load("narty");
		player.touchSense = PlayerPrefs.GetFloat("controlsSensitivity", player.touchSense);
		extraDiff = PlayerPrefs.GetInt("extra_diff_level", 0) == 1;
		// The screen size at the first start is the full resolution that halfRes and fullRes scale.
		if (game_ui_stuff.startRes == Vector2.zero) {
			game_ui_stuff.startRes = new Vector2(Screen.width, Screen.height);
		}
	}

	static string[] numbered(string prefix, int count) {
		string[] list = new string[count];
		for (int i = 0; i < count; i++) {
			list[i] = prefix + i;
		}
		return list;
	}

	static int[] owned() {
		int[] items = new int[80];
		items[0] = items[1] = 1;
		return items;
	}

	static int[] load(string key) {
		return Helpers.StrToObject<int[]>(PlayerPrefs.GetString(key)) ?? owned();
	}

	public static void saveKaski() { PlayerPrefs.SetString("kaski", Helpers.ObjectToStr(kaski)); }
	public static void saveKombi() { PlayerPrefs.SetString("kombi", Helpers.ObjectToStr(kombi)); }
	public static void saveNarty() { PlayerPrefs.SetString("narty", Helpers.ObjectToStr(narty)); }

	/// <summary>
	/// Lower-case hex MD5 of the UTF-8 text.
	/// </summary>
	public static string Md5Sum(string text) {
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		string hex = "";
		for (int i = 0; i < hash.Length; i++) {
			hex += hash[i].ToString("x2");
		}
		return hex;
	}
}
