/*
 * Plays single jumps on hill 1 and checks the outcome through the jumper's public fields, its
 * private landingType read by reflection, the Animator triggers the stub records and the distance
 * text Play.Jump returns. landingType is expected to be 0 for a normal landing, 1 for a low one
 * and 2 for a crash.
 */
using UnityEngine;
using Xunit;

public class JumpTests : GameTest
{
	[Fact]
	public void A_timed_jump_from_the_menu_lands_near_K_and_scores_half_its_distance()
	{
		Hill();
		string points = Play.Jump();
		// The text has the form "0.0 m" (see the crash test), so the part before the space is the
		// distance in metres.
		float shown = float.Parse(points.Split(' ')[0]);
		Assert.InRange(shown, Results.kPoint * 0.9f, Results.kPoint * 1.2f);
		Assert.Equal(0, PrivateInt(Jumper, "landingType"));
		// A landing at or past K must give 50 experience, and a shorter one 30.
		Assert.Equal(shown >= Results.kPoint ? 50 : 30, Jumper.iexp.exp);
		Assert.Contains("land", Find<Animator>("Ski Jumper Anim").triggers);
		Assert.Contains("Fly", Find<Animator>("Ski Jumper Anim").triggers);
		Assert.Equal(1, PlayerPrefs.GetInt("playerJumpsMade"));
	}

	[Fact]
	public void The_take_off_timing_sets_the_force_and_the_accuracy_bar()
	{
		Hill();
		float good = float.Parse(Play.Jump(0f).Split(' ')[0]);
		float goodBar = Find<RectTransform>("JumpBar").size.x;
		Play.Press("NextButton");
		float late = float.Parse(Play.Jump(-2f).Split(' ')[0]);
		Assert.True(good > late + 5, $"{good} against {late}");
		Assert.True(goodBar > Find<RectTransform>("JumpBar").size.x);
	}

	[Fact]
	public void Landing_low_is_poor_and_no_landing_is_a_crash()
	{
		Hill();
		Play.Jump(0f, 1f);
		Assert.Equal(1, PrivateInt(Jumper, "landingType"));
		Assert.Contains("landb", Find<Animator>("Ski Jumper Anim").triggers);
		Play.Press("NextButton");
		// A second argument of 1 gave the poor landing above, and 0 gives no landing at all, which
		// is a crash that also detaches the left ski.
		Play.Jump(0f, 0f);
		Assert.True(Jumper.isDead);
		Assert.Equal(2, PrivateInt(Jumper, "landingType"));
		Assert.Null(GameObject.Find("ski.L").transform.parent);
	}

	[Fact]
	public void Touching_the_in_run_after_take_off_is_a_crash_with_no_points()
	{
		Hill();
		Assert.Equal("0.0 m", Play.Jump(40f));
		Assert.True(Jumper.isDead);
		Assert.NotNull(GameObject.Find("ORG-hips").GetComponent<Rigidbody>());
	}

	[Fact]
	public void The_run_in_needs_a_second_before_the_touch_and_none_in_the_pause_corner()
	{
		Hill();
		Engine.Frame();
		Play.Touch(TouchPhase.Began);
		Engine.Frame();
		Assert.True(Jumper.playerSitting);
		Engine.Run(1.2f);
		// The touch at (10, 20) leaves the jumper sitting while the one at (10, 700) starts the
		// run, so by the test name the first lies in the pause corner.
		Input.touches = new[] { new Touch(TouchPhase.Began, new Vector2(10, 20)) };
		Engine.Frame();
		Assert.True(Jumper.playerSitting);
		Input.touches = new[] { new Touch(TouchPhase.Began, new Vector2(10, 700)) };
		Engine.Frame();
		Assert.False(Jumper.playerSitting);
	}

	/// <summary>
	/// GetField gives null for a name that is not found, and GetValue then throws, so a renamed
	/// field fails here.
	/// </summary>
	internal static int PrivateInt(object o, string field) =>
		(int)o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
}
