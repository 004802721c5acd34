/*
 * Tests for the wind drawn before each jump and how it is displayed, the player's wind speed and
 * heading math, and the tutorial level's gesture sequence and its results.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WindAndTutorialTests : GameTest
{
	[Fact]
	public void Each_jump_gets_a_new_wind_shown_as_arrow_and_speed()
	{
		Hill();
		Engine.Run(0.5f);
		Vector3 first = player.windVSpeed;
		float windX = player.tempWindX;
		Assert.NotEqual(0f, windX);
		// npcWind stays between 0.95 and 1.02. The arrow's z rotation equals 360 minus the wind
		// heading, within 3 degrees.
		Assert.InRange(player.npcWind, 0.95f, 1.02f);
		Assert.Equal(Jumper.windSpeed.ToString("F2") + "m/s", Text("WindSpeed"));
		Assert.InRange(Jumper.AngleV2(first.x, first.y) + GameObject.Find("Arrow").transform.rotation.eulerAngles.z - 360f, -3f, 3f);
		Play.Jump();
		// Pressing Next starts another jump, which draws a new wind.
		Play.Press("NextButton");
		Engine.Frame();
		Assert.NotEqual(windX, player.tempWindX);
	}

	[Fact]
	public void Wind_speed_is_capped_and_heading_runs_clockwise_from_up()
	{
		// The object is made inactive before player is added so the component is not started; only
		// its math methods are called.
		var go = new GameObject();
		go.SetActive(false);
		player p = go.AddComponent<player>();
		// (0.2, -0.1) gives 3.0 and (0.5, 0.5) gives 3.7. The heading runs clockwise from up, so
		// (1, 0) is 90 and (-1, 0) is 270.
		Assert.Equal(3.0f, p.getWindSpeed(0.2f, -0.1f), 3);
		Assert.Equal(3.7f, p.getWindSpeed(0.5f, 0.5f));
		Assert.Equal(90f, p.AngleV2(1f, 0f), 3);
		Assert.Equal(270f, p.AngleV2(-1f, 0f), 3);
	}

	[Fact]
	public void The_tutorial_slows_time_and_asks_for_each_gesture_in_turn()
	{
		Menu();
		Play.Press("TutorialButton");
		// The tutorial opens level 28.
		Assert.Equal(28, Application.loadedLevel);
		var types = new List<int>();
		var texts = new HashSet<string>();
		float slowest = 1f;
		// The callback runs during the jump and records each change of gesture type, every prompt
		// shown and the lowest time scale.
		Play.Jump(0f, 4f, () =>
		{
			if (types.Count == 0 || types[^1] != Gestures._this.type) types.Add(Gestures._this.type);
			if (GameObject.Find("StartText")) texts.Add(Text("StartText"));
			if (GameObject.Find("AccText")) texts.Add(Text("AccText"));
			slowest = System.Math.Min(slowest, Time.timeScale);
		});
		Assert.Equal(new[] { 0, 2, 3, 4 }, types);
		Assert.Contains("Tap with 2 fingers at the same time to land", texts);
		Assert.True(slowest < 0.3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(texts.Overlaps(new[] { "Poor", "Good", "Perfect" }));
		Assert.EndsWith(" m", Text("pointsText"));
		// Tutorial jumps add no statistics or hill record, show neither the Next nor the final
		// box, and report distance in metres.
		Assert.Equal((0, 0f, false), (PlayerPrefs.GetInt("playerJumpsMade"), PlayerPrefs.GetFloat("hillRecord28"), results.recordJump));
		Assert.Null(GameObject.Find("NextButton"));
		Assert.Null(GameObject.Find("ContestFinalBox"));
	}
}
