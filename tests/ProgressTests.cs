/*
 * Tests for saved player progress, driven through the GameTest helpers Menu, Hill, Play and
 * Engine. They cover coin and experience storage with its integrity checks, the in-game experience
 * popup, the statistics texts, the name and difficulty editor, and settings restored when the menu
 * loads. Each test sets up a scene and then reads back UI texts and PlayerPrefs keys.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
	[Fact]
	public void Coins_are_kept_with_their_hash_and_a_tampered_total_goes_back_to_100()
	{
		Menu();
		// A fresh profile shows 100 credits. Saving 250 updates the shown total to 350 without a
		// menu reload.
		Assert.Equal("100", Text("CreditsText"));
		Helpers.saveCash(250);
		Assert.Equal("350", Text("CreditsText"));
		// A withdrawal larger than the balance leaves 0, not a negative total.
		Helpers.saveCash(-1000);
		Assert.Equal(0, Helpers.loadCash());
		// Writing earnedCash directly puts it out of step with its stored hash. loadCash then
		// treats it as tampered and resets both the returned value and the key to 100.
		PlayerPrefs.SetInt("earnedCash", 99999);
		Assert.Equal(100, Helpers.loadCash());
		Assert.Equal(100, PlayerPrefs.GetInt("earnedCash"));
	}

	[Fact]
	public void Experience_levels_start_at_each_threshold_cap_at_50_and_count_per_season()
	{
		DateTime now = DateTime.Now;
		// The season key uses two-digit years and rolls over after October. With a year ending in
		// 25, month 11 gives first = 25 and month 3 gives 24. The suffix then joins first and
		// first + 1, as in 2425.
		int first = now.Month > 10 ? now.Year - 2000 : now.Year - 2001;
		// Levels begin exactly at each threshold: 99 is still level 1, 100 opens level 2, 499
		// stays at 2, and a huge amount caps at 50.
		foreach (var (exp, level) in new[] { (99, 1), (100, 2), (499, 2), (2_000_000, 50) })
		{
			// Each case starts from an empty profile so experience from the previous case does not
			// add up.
			PlayerPrefs.DeleteAll();
			Helpers.saveExp(exp);
			Menu();
			Assert.Equal(level.ToString(), Text("LevelText"));
		}
		Assert.Equal(2_000_000, PlayerPrefs.GetInt("playerExperienceInt" + first + (first + 1)));
		Assert.Equal("SEASON\n<b>20" + first + "/" + (first + 1) + "</b>", Text("Season"));
		// Overwriting the season key without its hash makes loadExp report 0.
		PlayerPrefs.SetInt("playerExperienceInt" + first + (first + 1), 5000);
		Assert.Equal(0, Helpers.loadExp());
	}

	[Fact]
	public void The_experience_popup_shows_stars_by_amount_and_the_level_up()
	{
		Hill();
		IngameExp popup = Jumper.iexp;
		// A star counts as yellow when its blue channel is 0. Amount 10 lights none, 30 lights two
		// and 50 lights three.
		foreach (var (exp, yellow) in new[] { (10, 0), (30, 2), (50, 3) })
		{
			popup.exp = exp;
			popup.gameObject.SetActive(true);
			Engine.Run(1f);
			Assert.Equal("+" + exp, popup.expTxt.text);
			Assert.Equal(yellow, popup.stars.Count(s => s.color.b == 0f && s.gameObject.activeSelf));
			popup.gameObject.SetActive(false);
			// Stars go back to white so the next case counts only its own yellow stars.
			foreach (Image s in popup.stars) s.color = Color.white;
		}
		popup.gameObject.SetActive(true);
		// Saving 150 while the popup is active crosses the 100 threshold, so the level-up object
		// shows and playerLevel becomes 2.
		Helpers.saveExp(150);
		Assert.True(popup.lu.activeSelf);
		Assert.Equal(2, Helpers.playerLevel);
		Engine.Run(4.1f);
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void The_stats_texts_show_the_jumps_made()
	{
		Hill();
		// Jump returns the result text, and its first word is the points.
		float points = float.Parse(Play.Jump().Split(' ')[0]);
		Results.GetComponent<game_ui_stuff>().main();
		Engine.Run(0.1f);
		Assert.Equal("1", Text("JumpsMade"));
		Assert.Equal("1", Text("JumpsMadeHill1"));
		// OverK is the share of jumps reaching 71 points, so a single jump gives either 100% or
		// 0%.
		Assert.Equal(points >= 71 ? "100%" : "0%", Text("OverK"));
		Assert.Equal("0%", Text("ConsWon"));
		PlayerPrefs.SetInt("playerJumpsCons", 3);
		PlayerPrefs.SetInt("playerJumpsConsWon", 1);
		PlayerPrefs.SetFloat("playerCupRecord0", 412.5f);
		Menu();
		// ConsWon is contests won over contests played, so 1 of 3 shows as 33%. Cup records show
		// two decimals followed by " p".
		Assert.Equal("33%", Text("ConsWon"));
		Assert.Equal("412.50 p", Text("CupRecord0"));
	}

	[Fact]
	public void The_editor_changes_names_control_and_difficulty_within_its_limits()
	{
		Menu();
		Play.Press("EditorButton");
		// Name78 starts as "Jumper 2" at INSANE, and diffChange moves it on to BEGINNER. Name99
		// stores under team index 19.
		names row = Find<names>("Name78"), last = Find<names>("Name79"), team = Find<names>("Name99");
		Assert.Equal("Jumper 2", row.nameTxt.text);
		Assert.Equal("INSANE", row.diffTxt.text);
		row.diffChange();
		Assert.Equal("BEGINNER", row.diffTxt.text);
		row.toggleCpu();
		last.toggleCpu();
		team.toggleCpu();
		row.nameTxt.text = "Eddie";
		row.saveName();
		Assert.Equal((0, 0, 1), (PlayerPrefs.GetInt("playerCPU78"), PlayerPrefs.GetInt("playerDiff78"), PlayerPrefs.GetInt("teamCPU19")));
		Assert.True(results.contestList[79].player);
		Assert.False(PlayerPrefs.HasKey("playerCPU79"));
		// buildLists rebuilds the lists from PlayerPrefs, which picks up the saved name, the
		// player flag and difficulty 0.
		results.buildLists();
		Assert.Equal(("Eddie", true, 0), (results.contestList[78].name, results.contestList[78].player, results.contestList[78].diff));
		Assert.False(results.teamsList[19].player);
	}

	[Fact]
	public void Extra_difficulty_and_the_language_are_restored_at_start()
	{
		// The system language is read when the menu loads. It is set back to English at the end so
		// later tests see the default.
		Application.systemLanguage = SystemLanguage.Polish;
		Menu();
		Assert.Equal("Błąd", Text("Title"));
		Find<Toggle>("ExtraDiff").isOn = true;
		Assert.True(starter.extraDiff);
		// Clearing the flag in memory shows that the next menu load restores it from saved
		// settings and re-ticks the toggle.
		starter.extraDiff = false;
		Menu();
		Assert.True(starter.extraDiff);
		Assert.True(Find<Toggle>("ExtraDiff").isOn);
		Application.systemLanguage = SystemLanguage.English;
	}
}
