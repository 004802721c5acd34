/*
 * Tests for ads, billing, Google Play Games sign-in and the shop, run against AdMob, GoogleIAB and
 * PlayGameServices objects whose state the tests set and read directly. Item finds a shop entry
 * under the Shop object by type and index. Type 1 entries carry the suit buy button, and picking a
 * type 2 entry sets playerKask.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
	/// <summary>
	/// First throws when no entry matches, so a wrong type or index fails the test at lookup.
	/// </summary>
	static availableCheck Item(int type, int index) =>
		GameObject.Find("Shop").GetComponentsInChildren<availableCheck>().First(a => a.type == type && a.index == index);

	[Fact]
	public void Ads_and_billing_start_with_the_inventory_and_a_paid_removal_drops_the_banner()
	{
		Menu();
		// Starting the menu queries 35 inventory items, shows the banner and writes adsremoved as
		// 0.
		Assert.Equal(35, ads._this.userBoughtInfo.Count);
		Assert.True(AdMob.bannerShown);
		Assert.Equal(0, PlayerPrefs.GetInt("adsremoved", -1));
		// Interstitials are paced by realtimeSinceStartup. The first early call leaves nothing
		// ready, and at 50 s an ad becomes ready but a second call still shows none. By 250 s the
		// ready ad is shown.
		ads._this.showFull();
		Assert.False(AdMob.isInterstitialReady());
		Time.realtimeSinceStartup = 50f;
		ads._this.showFull();
		Assert.True(AdMob.isInterstitialReady());
		ads._this.showFull();
		Assert.Equal(0, AdMob.interstitialsShown);
		Time.realtimeSinceStartup = 250f;
		ads._this.showFull();
		Assert.Equal(1, AdMob.interstitialsShown);
		// A recorded removal purchase sets bRemoveTrue, hides the banner and saves adsremoved as
		// 1. After that, no interstitial is shown even at 500 s.
		GoogleIAB.recordPurchase("adsremove_skijump");
		Assert.True(ads.bRemoveTrue);
		Assert.False(AdMob.bannerShown);
		Assert.Equal(1, PlayerPrefs.GetInt("adsremoved"));
		Time.realtimeSinceStartup = 500f;
		ads._this.showFull();
		Assert.Equal(1, AdMob.interstitialsShown);
	}

	[Fact]
	public void Google_sign_in_shows_the_boards_loads_the_online_points_and_takes_each_hills_score()
	{
		// The saved leadScore becomes the online points once sign-in loads the board.
		PlayerPrefs.SetInt("leadScore", 42);
		Menu();
		var g = Find<gpg>("gpg");
		Assert.False(PlayGameServices.isSignedIn());
		// singIn swaps the Google+ button for the leaderboard button.
		g.singIn();
		Assert.False(g.gplusBtn.activeSelf);
		Assert.True(g.leaderboardBtn.activeSelf);
		Assert.True(gpg.scoreFromLeadLoaded);
		Assert.Equal(42, gpg.onlinePoints);
		// googleOnlineScore adds to the saved total: 42 + 8 = 50.
		ads._this.googleOnlineScore(8);
		Assert.Equal(50, PlayerPrefs.GetInt("leadScore"));
		Play.Press("HillButton1");
		float points = float.Parse(Play.Jump().Split(' ')[0]);
		// The jump on hill 1 is submitted to the board at starter.leads[54] as points times 100,
		// allowed to differ by up to 5 for rounding.
		GPGScore hill = PlayGameServices.scores.Single(s => s.leaderboardId == starter.leads[54]);
		Assert.InRange(hill.value, Mathf.RoundToInt(points * 100) - 5, Mathf.RoundToInt(points * 100) + 5);
	}

	[Fact]
	public void A_silent_sign_in_brings_back_the_players_online_points_from_the_leaderboard()
	{
		// signedInBefore makes the menu sign in without a prompt. Only the local player's entry
		// (77) is taken, not the other player's 900, and it is also saved as leadScore.
		PlayGameServices.signedInBefore = true;
		PlayGameServices.scores.Add(new GPGScore { leaderboardId = "YOUR_LEADERBOARD_ID", playerId = "someone else", value = 900 });
		PlayGameServices.scores.Add(new GPGScore { leaderboardId = "YOUR_LEADERBOARD_ID", playerId = PlayGameServices.localPlayer, value = 77 });
		Menu();
		Assert.True(PlayGameServices.isSignedIn());
		Assert.Equal((77, 77), (gpg.onlinePoints, PlayerPrefs.GetInt("leadScore")));
	}

	[Fact]
	public void Signing_in_on_a_reloaded_menu_shows_its_boards()
	{
		Hill();
		// main leaves the hill for the menu, so sign-in must find the buttons of the reloaded
		// menu.
		Find<game_ui_stuff>("Jumping Canvas").main();
		Engine.Run(0.1f);
		Find<gpg>("gpg").singIn();
		Assert.True(Find<gpg>("gpg").leaderboardBtn.activeSelf);
	}

	[Fact]
	public void The_shop_marks_what_is_owned_and_offers_the_packages_not_bought()
	{
		Menu();
		Play.Press("ShopButton");
		// Owned items are drawn opaque and unowned ones at alpha 180/255. Suit 31 is not owned, so
		// it offers BUY.
		Assert.Equal(1f, Item(1, 2).transform.FindChild("Image").GetComponent<Image>().color.a);
		Assert.Equal(180 / 255f, Item(1, 3).transform.FindChild("Image").GetComponent<Image>().color.a, 3);
		Assert.True(Item(1, 31).transform.FindChild("SuitBuyButton").gameObject.activeSelf);
		Assert.Equal("BUY", Item(1, 31).transform.FindChild("SuitBuyButton/Text").GetComponent<Text>().text);
		// Product number 31 fills slot 30 of each array. Once the shop reopens the buy button is
		// hidden, and after a reload the skis count as owned too.
		GoogleIAB.recordPurchase("kombinezon2015_31");
		Assert.Equal(1, starter.kaski[30]);
		GameObject.Find("Shop").SetActive(false);
		Play.Press("ShopButton");
		Assert.False(Item(1, 31).transform.FindChild("SuitBuyButton").gameObject.activeSelf);
		Menu();
		Assert.Equal(1, starter.narty[30]);
	}

	[Fact]
	public void The_draw_spends_5000_for_an_item_not_owned_and_nothing_without_the_credits()
	{
		Menu();
		Play.Press("BuyBoxButton");
		// With only 100 credits a draw changes nothing: no item is granted, the back button stays
		// and no result is shown.
		Find<buyBoxEnable>("BuyBox").draw();
		Assert.Equal(100, Helpers.loadCash());
		Assert.True(GameObject.Find("backBtn"));
		Assert.False(GameObject.Find("drawed"));
		// A fresh profile owns six items across suits, helmets and skis.
		Assert.Equal(6, starter.kombi.Sum() + starter.kaski.Sum() + starter.narty.Sum());
		// Adding 5000 makes 5100. The draw costs 5000 and grants one unowned item, leaving 100
		// credits and seven items, and both survive a menu reload.
		Helpers.saveCash(5000);
		GameObject.Find("BuyBox").SetActive(false);
		Play.Press("BuyBoxButton");
		Play.Press("okBtn");
		Assert.Equal(100, Helpers.loadCash());
		Assert.Equal(7, starter.kombi.Sum() + starter.kaski.Sum() + starter.narty.Sum());
		Assert.True(GameObject.Find("drawed"));
		Menu();
		Assert.Equal(7, starter.kombi.Sum() + starter.kaski.Sum() + starter.narty.Sum());
	}

	[Fact]
	public void A_package_purchase_is_refused_unpaid_and_an_owned_pick_dresses_the_jumper()
	{
		// The localized price from billing is shown unchanged in the confirmation text.
		GoogleIAB.prices["kombinezon2015_40"] = "3,19 €";
		Menu();
		Play.Press("ShopButton");
		// Pressing buy on unowned suit 40 records currentlyPickedSuit and hides the jumper preview
		// while asking for confirmation.
		Item(1, 40).transform.FindChild("SuitBuyButton").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(40, ads._this.currentlyPickedSuit);
		Assert.False(GameObject.Find("PlayerVisKomb"));
		Assert.Equal("Do you want to buy this package (suit, helmet and skis) for 3,19 €?", Text("BoughtText"));
		// The purchase is refused, so slot 39 stays unowned.
		Play.Press("OK");
		Assert.Equal(new[] { "kombinezon2015_40" }, GoogleIAB.refused);
		Assert.Equal(0, starter.kombi[39]);
		// Only one item per type is selected. Picking suit 1 after suit 2 moves the outline, while
		// helmet 2 keeps its own outline.
		Item(1, 2).GetComponent<Button>().onClick.Invoke();
		Item(2, 2).GetComponent<Button>().onClick.Invoke();
		Item(1, 1).GetComponent<Button>().onClick.Invoke();
		Assert.Equal(new[] { true, false, true }, new[] { Item(1, 1), Item(1, 2), Item(2, 2) }.Select(a => a.GetComponent<Outline>().enabled));
		// Helmet entry 3 saves playerKask 2. On the hill the helmet then uses kask02 and the body
		// uses komb01.
		Item(2, 3).GetComponent<Button>().onClick.Invoke();
		Assert.Equal(2, PlayerPrefs.GetInt("playerKask"));
		Play.Press("HillButton1");
		Engine.Frame();
		Assert.Same(Resources.Load("Textures/kask02"), Find<Renderer>("kask").materials[0].textures["_MainTex"]);
		Assert.Same(Resources.Load("Textures/komb01"), Find<Renderer>("cialo").materials[1].textures["_MainTex"]);
	}
}
