/*
 * Plays whole contests from the menu by pressing buttons and jumping, then checks the static
 * results state, PlayerPrefs and the on-screen texts. PlayUntil is the shared loop: it presses
 * NextButton when shown, advances a frame, records whose turn it is and jumps, until the named box
 * appears. The tests for cups, world cups, ski flying and teams call PlayUntil once per hill and
 * press NextHill between hills. Pay skips play: it loads the menu and hill 1, lets a lambda set
 * the results state, and activates one final box to read the cash it shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ContestTests : GameTest
{
	/// <summary>Jumps and goes on until the box named shows; returns who jumped, in turn.</summary>
	static List<string> PlayUntil(string box, float lead = 0f)
	{
		var jumpers = new List<string>();
		// At most 20 jumps are made, so a contest that never shows the box ends the loop and fails
		// the caller's assertions instead of hanging.
		for (int i = 0; !GameObject.Find(box) && i < 20; i++)
		{
			if (GameObject.Find("NextButton")) Play.Press("NextButton");
			Engine.Frame();
			// The name is read after the frame and before the jump, so the list gives the order in
			// which the jumpers jumped.
			jumpers.Add(Text("jumperText"));
			Play.Jump(lead);
		}
		Engine.Run(0.2f);
		return jumpers;
	}

	[Fact]
	public void Two_human_jumpers_take_turns_through_three_rounds_to_the_payout()
	{
		// Jumper 78 is made a human named Second before buildLists and Hill run, and the expected
		// order then alternates Second and Player over three rounds.
		PlayerPrefs.SetInt("playerCPU78", 0);
		PlayerPrefs.SetString("playerNm78", "Second");
		results.buildLists();
		Hill();
		Assert.Equal(new[] { "Second", "Player", "Second", "Player", "Second", "Player" }, PlayUntil("ContestFinalBox"));
		int place = Results.currentContestPlace;
		// 30 entries must reach round 2, and the player's place must equal the player's index (79)
		// in the list as it stands.
		Assert.Equal(30, results.contestList.Count(c => c.round == 2));
		Assert.Equal(place, results.contestList.FindIndex(c => c.index == 79));
		Assert.Equal("Hill 1 K" + Results.kPoint + " Final Results", Text("title"));
		Assert.Equal(1, PlayerPrefs.GetInt("playerJumpsCons"));
		Assert.Equal(6, PlayerPrefs.GetInt("jumpsMadeHill1"));
		Assert.Equal(Helpers.loadCash() - 100, int.Parse(Text("cashTxt")));
		Assert.True(Prime31.AdMob.isInterstitialReady());
	}

	[Fact]
	public void The_cuts_leave_fifty_then_thirty_and_a_cut_player_ends_the_contest_at_once()
	{
		Hill();
		Play.Jump();
		Assert.Equal(50, results.contestList.Count(c => c.round == 0));
		// Average throws on an empty sequence, so this also needs at least one entry with diff 4
		// and one with diff 0.
		Assert.True(results.contestList.Where(c => c.diff == 4).Average(c => c.points) > results.contestList.Where(c => c.diff == 0).Average(c => c.points));
		Play.Press("NextButton");
		Play.Jump();
		Assert.Equal(30, results.contestList.Count(c => c.round == 1));
		Results.GetComponent<game_ui_stuff>().restart();
		Engine.Frame();
		// Judging by the payouts below, higher places pay more (79 pays 1400 and 29 only 50), so a
		// place in 0 to 29 lies among the lowest thirty, which are cut. The jump with lead 40 must
		// put the player there and end the contest at round 3.
		Play.Jump(40f);
		Engine.Run(0.2f);
		Assert.True(GameObject.Find("ContestFinalBox"));
		Assert.Equal(3, results.round);
		Assert.InRange(Results.currentContestPlace, 0, 29);
	}

	[Fact]
	public void Restart_and_the_menu_start_anew_and_the_place_counts_those_who_have_jumped()
	{
		// Jumper 20 is made human; after one crashed jump the place text is expected to read
		// "21.", and per the test name the place counts only those who have jumped.
		PlayerPrefs.SetInt("playerCPU20", 0);
		results.buildLists();
		Hill();
		Play.Jump(40f);
		Assert.Equal("21.", Text("placeText"));
		Results.GetComponent<game_ui_stuff>().restart();
		Engine.Run(0.1f);
		// The tuple checks two things at once: the first jumper after a restart is Jumper 60, and
		// no entry has a round of 0 or more yet.
		Assert.Equal(("Jumper 60", 0), (Text("jumperText"), results.contestList.Count(c => c.round >= 0)));
		Play.Jump(40f);
		Results.GetComponent<game_ui_stuff>().main();
		Engine.Frame();
		// Going back through the menu must give the same fresh state as restart.
		Play.Press("HillButton1");
		Assert.Equal(("Jumper 60", 0), (Text("jumperText"), results.contestList.Count(c => c.round >= 0)));
		Play.Jump(40f);
		Play.Press("NextButton");
		Assert.Equal("Player", Text("jumperText"));
	}

	[Fact]
	public void Extra_difficulty_raises_the_computer_jumpers_points()
	{
		var sums = new float[2];
		for (int extra = 0; extra < 2; extra++)
		{
			// Both passes seed Random with 7, so they differ only in extra_diff_level. Each sum is
			// divided by its own pass's npcWind, and a ratio of 1.03 to 1.07 means the extra level
			// adds about 3 to 7 percent.
			PlayerPrefs.SetInt("extra_diff_level", extra);
			UnityEngine.Random.InitState(7);
			Hill();
			Play.Jump(40f);
			sums[extra] = results.contestList.Sum(c => c.points) / player.npcWind;
		}
		Assert.InRange(sums[1] / sums[0], 1.03f, 1.07f);
	}

	[Fact]
	public void Each_final_box_pays_by_place()
	{
		// The pairs of cases show what the extras add: place 29 pays 50, or 550 with recordJump,
		// so a record adds 500. Place 19 in a team contest pays 2600.
		Assert.Equal(1400, Pay<ContestFinalBox>(rs => rs.currentContestPlace = 79));
		Assert.Equal(400, Pay<ContestFinalBox>(rs => rs.currentContestPlace = 77));
		Assert.Equal(100, Pay<ContestFinalBox>(rs => rs.currentContestPlace = 30));
		Assert.Equal(50, Pay<ContestFinalBox>(rs => rs.currentContestPlace = 29));
		Assert.Equal(550, Pay<ContestFinalBox>(rs => { rs.currentContestPlace = 29; results.recordJump = true; }));
		Assert.Equal(2600, Pay<ContestFinalBox>(rs => { rs.currentContestPlace = 19; results.bTeamCon = true; }));
		Assert.Equal(50, Pay<ContestFinalBox>(rs => { rs.currentContestPlace = 31; server._this.bMultiGame = true; }));
		Assert.Equal(4400, Pay<CupFinalBox>(rs => { rs.currentCupPlace = 79; results.contestList[79].cupPoints = 500; }));
		Assert.Equal(100, Pay<CupFinalBox>(rs => rs.currentCupPlace = 10));
		Assert.Equal(13700, Pay<WCFinalBox>(rs => { rs.currentWCPlace = 79; results.contestList[79].wcPoints = 5500; }));
		Assert.Equal(1200, Pay<WCFinalBox>(rs => rs.currentWCPlace = 50));
		Assert.Equal(5400, Pay<FlyFinalBox>(rs => { rs.currentFlyPlace = 79; results.contestList[79].flyPoints = 225; }));
		Assert.Equal(300, Pay<FlyFinalBox>(rs => rs.currentFlyPlace = 65));
		Assert.Equal(7850, Pay<TeamFinalBox>(rs => { rs.currentTeamPlace = 19; results.teamsList[19].totalPoints = 3200; }));
		Assert.Equal(550, Pay<TeamFinalBox>(rs => rs.currentTeamPlace = 10));
	}

	/// <summary>A hill scene whose results state the setup sets; the box T shows and pays.</summary>
	static int Pay<T>(Action<results> setup) where T : Component
	{
		// These flags are static and keep their values between calls, so they are cleared before
		// each setup can set them.
		results.bTeamCon = results.recordJump = false;
		results.buildLists();
		Engine.LoadLevel(0);
		Engine.Frame();
		Engine.LoadLevel(1);
		Engine.Frame();
		// setup runs only after level 1 has had a frame, so the values it sets are the ones in
		// place when the box activates.
		setup(Results);
		// The box is found under Jumping Canvas by its type's name, and the following frame lets
		// it fill cashTxt.
		GameObject.Find("Jumping Canvas").transform.FindChild(typeof(T).Name).gameObject.SetActive(true);
		Engine.Frame();
		return int.Parse(Find<UnityEngine.UI.Text>("cashTxt").text);
	}

	[Fact]
	public void A_cup_runs_its_five_hills_to_the_cup_box_and_keeps_the_record()
	{
		Menu();
		Play.Press("CupButton0");
		var levels = new List<int>();
		for (int hill = 0; hill < 5; hill++)
		{
			if (hill > 0) Play.Press("NextHill");
			levels.Add(Application.loadedLevel);
			PlayUntil("ContestFinalBox", 40f);
			// Each hill is expected to add 718 cup points across the list, so after the second
			// hill the sum is 1436.
			Assert.Equal(718 * (hill + 1), results.contestList.Sum(c => c.cupPoints));
		}
		Play.Press("NextHill");
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, levels);
		Assert.True(GameObject.Find("CupFinalBox"));
		Assert.Equal("Cup 0 Final Results", Find<CupFinalBox>("CupFinalBox").title.text);
		// The saved cup record must equal the cup points of the entry at the player's cup place.
		Assert.Equal(results.contestList[Results.currentCupPlace].cupPoints, PlayerPrefs.GetFloat("playerCupRecord0"));
	}

	[Fact]
	public void A_world_cup_saved_after_its_first_hill_goes_on_at_the_second()
	{
		Menu();
		Play.Press("WCButton");
		PlayUntil("ContestFinalBox", 40f);
		Assert.Equal(718, results.contestList.Sum(c => c.wcPoints));
		Results.GetComponent<game_ui_stuff>().main();
		Engine.Run(0.1f);
		// buildLists runs before LoadWCButton is pressed, so the 718 points checked afterwards are
		// expected to come back from the save rather than from memory.
		results.buildLists();
		Play.Press("LoadWCButton");
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(results.isWC);
		Assert.Equal(718, results.contestList.Sum(c => c.wcPoints));
		PlayUntil("ContestFinalBox", 40f);
		Assert.Equal(2 * 718, results.contestList.Sum(c => c.wcPoints));
		// This jumps to the second-to-last hill, so one more contest ends the world cup; loading
		// after that must start at level 1 with no points.
		results.currentWCHill = results.wcHillsList.Count - 2;
		Play.Press("NextHill");
		PlayUntil("ContestFinalBox", 40f);
		Results.GetComponent<game_ui_stuff>().main();
		Engine.Run(0.1f);
		Play.Press("LoadWCButton");
		Assert.Equal((1, 0f), (Application.loadedLevel, results.contestList.Sum(c => c.wcPoints)));
	}

	[Fact]
	public void A_ski_flying_series_runs_the_biggest_hills_to_the_fly_box()
	{
		Menu();
		Play.Press("FlyButton");
		var levels = new List<int>();
		for (int hill = 0; !GameObject.Find("FlyFinalBox") && hill < 20; hill++)
		{
			levels.Add(Application.loadedLevel);
			Assert.True(Results.kPoint >= 170);
			PlayUntil("ContestFinalBox", 40f);
			Play.Press("NextHill");
		}
		// Range(44, 12) means levels 44 to 55, twelve hills in a row.
		Assert.Equal(Enumerable.Range(44, 12), levels);
		Assert.Equal(12 * 718, results.contestList.Sum(c => c.flyPoints));
		// The list must already be sorted by fly points, in ascending order.
		Assert.Equal(results.contestList.OrderBy(c => c.flyPoints).Select(c => c.flyPoints), results.contestList.Select(c => c.flyPoints));
		Assert.Equal(Results.currentFlyPlace, results.contestList.FindIndex(c => c.index == 79));
		// A lead of 40 crashes with 0.0 m (see JumpTests), so the player ends with no fly points;
		// in the ascending list this puts the player's place below the count of zero entries.
		Assert.True(Results.currentFlyPlace < results.contestList.Count(c => c.flyPoints == 0));
		Assert.Equal("150", Find<FlyFinalBox>("FlyFinalBox").cashTxt.text);
		Results.GetComponent<game_ui_stuff>().lvlLoad(1);
		Assert.False(results.isFly);
	}

	[Fact]
	public void A_team_contest_jumps_the_players_team_of_four_cuts_whole_teams_and_pays_the_team_place()
	{
		// In the multiplayer test a record of 999 leaves ok5 hidden, so these records keep a
		// record bonus out of this payout.
		for (int level = 1; level <= 55; level++) PlayerPrefs.SetFloat("hillRecord" + level, 999f);
		Menu();
		Play.Press("TWCButton");
		List<string> jumpers = PlayUntil("ContestFinalBox");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(new[] { "Jumper 4", "Jumper 3", "Jumper 2", "Player" }, jumpers.Take(4));
		Assert.Equal(12, jumpers.Count);
		Assert.Equal(32, results.contestList.Count(c => c.round == 2));
		// Integer division by 4 groups entries into teams of four, so indexes 76 to 79 form team
		// 19. Every team must share one round value, which means cuts drop whole teams.
		Assert.All(results.contestList.GroupBy(c => c.index / 4), team => Assert.Single(team.Select(c => c.round).Distinct()));
		var teamPoints = results.contestList.GroupBy(c => c.index / 4).ToDictionary(g => g.Key, g => g.Sum(c => c.points));
		// Team 19, which holds the player's index 79, must have the most points, and it gets place
		// 19 and the 2600 that Pay gives that place.
		Assert.Equal(teamPoints.Values.Max(), teamPoints[19]);
		Assert.Equal(19, Results.currentContestPlace);
		Assert.Equal("2600", Text("cashTxt"));
	}

	[Fact]
	public void A_team_world_cup_runs_its_hills_to_the_team_box_without_the_world_cups_save()
	{
		// The world cup save is seeded with hill 3 and must be unchanged at the end, with no
		// wcPoints key written.
		PlayerPrefs.SetInt("wcHill", 3);
		Menu();
		Play.Press("TWCButton");
		var levels = new List<int>();
		for (int hill = 0; !GameObject.Find("TeamFinalBox") && hill < 10; hill++)
		{
			levels.Add(Application.loadedLevel);
			PlayUntil("ContestFinalBox", 40f);
			Play.Press("NextHill");
		}
		// The hills step by 11 levels, from 1 to 45.
		Assert.Equal(new[] { 1, 12, 23, 34, 45 }, levels);
		Assert.Equal(5 * 663, results.teamsList.Sum(t => t.totalPoints));
		// The player's team (index 19) must be at place 0 with 55 points, and the next team must
		// have more points.
		Assert.Equal((0, 19, 55f), (Results.currentTeamPlace, results.teamsList[0].index, results.teamsList[0].totalPoints));
		Assert.True(results.teamsList[1].totalPoints > 55f);
		Assert.Equal("200", Find<TeamFinalBox>("TeamFinalBox").cashTxt.text);
		Assert.Equal((3, false), (PlayerPrefs.GetInt("wcHill"), PlayerPrefs.HasKey("wcPoints")));
		Results.GetComponent<game_ui_stuff>().lvlLoad(1);
		Assert.False(results.bTeamCon);
	}
}
