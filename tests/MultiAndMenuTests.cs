/*
 * Covers the multiplayer flow against the GameServer fake and the menu's buttons for restart,
 * pause, leaving, quitting, resolution, sensitivity, rating and links. Afterwards it checks what
 * the Screen, Time, Application and PlayerPrefs stubs hold.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class MultiAndMenuTests : GameTest
{
	/// <summary>
	/// Keeps the sign of w while squaring it: -0.3 gives -0.09. The wind check bounds tempWindX by
	/// this value taken at windX minus and plus 0.05.
	/// </summary>
	static float SignedSquare(float w) => Mathf.Sign(w) * w * w;

	/// <summary>
	/// Alone, with records of 999, the player places 1 and is paid 3050. With a rival scoring 999
	/// and records of 1, the player places 2 and is paid 2350, and ok5 shows only in this second
	/// case.
	/// </summary>
	[Theory]
	[InlineData(false, 999f, 1, 3050)]
	[InlineData(true, 1f, 2, 2350)]
	public void A_multiplayer_game_plays_the_servers_hill_and_wind_to_the_online_place_and_a_record_pays_its_bonus(bool rival, float record, int place, int pay)
	{
		GameServer.Server.gameLength = 25f;
		for (int level = 1; level <= 55; level++) PlayerPrefs.SetFloat("hillRecord" + level, record);
		results.recordJump = results.bTeamCon = true;
		Menu();
		Play.Press("MultiButton");
		GameServer.Game game = GameServer.Server.current;
		if (rival) GameServer.Server.Submit("Rival", 999f);
		Assert.Equal(game.level, Application.loadedLevel);
		Assert.InRange(player.tempWindX, SignedSquare(game.windX - 0.05f), SignedSquare(game.windX + 0.05f));
		// With gameLength 25, the timer must read between 20 and 25 right after the hill loads,
		// and "Time ended" after the jump and 12 more seconds.
		Assert.InRange(float.Parse(Text("MultiTime")), 20f, 25f);
		Play.Jump();
		Engine.Run(12f);
		Assert.Equal("Time ended", Text("MultiTime"));
		Assert.Equal(place, Results.currentContestPlace);
		Assert.Equal(pay, int.Parse(Text("cashTxt")));
		Assert.Equal(record == 1f, Find<ContestFinalBox>("ContestFinalBox").ok5.activeSelf);
		Assert.Equal("Reach first 30", Text("Text (1)"));
	}

	[Fact]
	public void The_game_menu_buttons_restart_pause_leave_and_quit()
	{
		Hill();
		Play.Jump();
		Results.GetComponent<game_ui_stuff>().restart();
		Engine.Frame();
		Assert.Equal(0, results.round);
		Assert.False(Jumper.playerJumped);
		Input.PressKey("escape");
		Engine.Frame();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(player.bPaused);
		Results.GetComponent<game_ui_stuff>().pauseGame(false);
		Results.GetComponent<game_ui_stuff>().main();
		Engine.Frame();
		Assert.Equal(0, Application.loadedLevel);
		// The menu keeps the screen awake, and quitting returns it to the system setting.
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Input.PressKey("escape");
		Engine.Frame();
		Assert.True(Application.quit);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
	}

	[Fact]
	public void Resolution_sensitivity_rating_and_links()
	{
		PlayerPrefs.SetFloat("controlsSensitivity", 40f);
		Menu();
		var ui = Find<game_ui_stuff>("StartMenu");
		Assert.Equal(40f, ui.senseSlide.value);
		ui.senseSlide.value = 70f;
		ui.senseChange();
		Assert.Equal(70f, PlayerPrefs.GetFloat("controlsSensitivity"));
		ui.halfRes();
		// halfRes must set 960 by 540 with fixedDeltaTime 0.03, and fullRes must restore 1280 by
		// 720 with 0.01.
		Assert.Equal((960, 540, 0.03f), (Screen.width, Screen.height, Time.fixedDeltaTime));
		ui.fullRes();
		Assert.Equal((1280, 720, 0.01f), (Screen.width, Screen.height, Time.fixedDeltaTime));
		ui.ratedGame();
		Assert.Equal(5100, Helpers.loadCash());
		ui.goToUrl("https://example.org");
		ui.fbGo();
		AndroidJavaObject.installedPackages.Add("com.facebook.katana");
		ui.fbGo();
		AndroidJavaObject.installedPackages.Clear();
		ui.shopGo("some.app");
		Assert.Equal(new[] { "https://example.org", "https://www.facebook.com/examplegamepage", "fb://profile/YOUR_FACEBOOK_PAGE_ID", "market://details?id=some.app" }, Application.openedUrls);
	}
}
