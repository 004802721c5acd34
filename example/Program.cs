// The host's part: starts the game at the menu as Unity would, then plays a contest with touches
// as a player gives them, and prints what the game shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
	static Vector2 Finger(int i) => new Vector2(Screen.width / 2f + i * 100, Screen.height / 2f);

	public static void Touch(params TouchPhase[] phases) =>
		Input.touches = phases.Select((p, i) => new Touch(p, Finger(i))).ToArray();

	public static void Press(string button)
	{
		GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
		Engine.Run(2f / 60f);
	}

	public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

	/// <summary>
	/// One jump: a touch starts the run-in, a two-finger tap takes off when the jumper is lead units
	/// before the edge, swipes hold the posture, and a two-finger touch lands when the skis are near
	/// the slope, landAt units above it (never when landAt is 0). Returns the points shown.
	/// </summary>
	public static string Jump(float lead = 0f, float landAt = 4f, Action eachFrame = null)
	{
		player pl = GameObject.Find("Ski Jumper").GetComponent<player>();
		Transform edge = GameObject.Find("Jump Point").transform, skis = GameObject.Find("Skis End").transform;
		Engine.Run(1.2f);
		Touch(TouchPhase.Began);
		Engine.Frame();
		for (int f = 0; !pl.playerJumped && f < 3000; f++)
		{
			if (pl.transform.position.x >= edge.position.x - lead - 0.6f) Touch(TouchPhase.Began, TouchPhase.Began);
			Engine.Frame();
			eachFrame?.Invoke();
		}
		float jumped = Time.time;
		for (int f = 0; !pl.playerLanded && f < 3000; f++)
		{
			if (Time.time - jumped > 1.6f && Physics.Raycast(skis.position, Vector3.down, out RaycastHit hit, 1000f) && hit.distance < landAt)
				Touch(TouchPhase.Stationary, TouchPhase.Stationary);
			else if (Time.time - jumped > 0.5f)
				Input.touches = new[] { new Touch(TouchPhase.Moved, Finger(0), new Vector2(0, (312f - pl.transform.rotation.eulerAngles.z) * 0.3f)) };
			Engine.Frame();
			eachFrame?.Invoke();
		}
		Engine.Run(2.5f);
		return Text("pointsText");
	}

	public static void Main()
	{
		Scenes.Install();
		Engine.LoadLevel(0);
		Engine.Run(0.5f);
		Console.WriteLine($"Menu: {Text("CreditsText")} credits, level {Text("LevelText")}");
		Press("HillButton1");
		Console.WriteLine($"{starter.hillNames[Application.loadedLevel]}, K{GameObject.Find("Jumping Canvas").GetComponent<results>().kPoint}");
		float[] leads = { 0f, 2f, 5f };
		for (int jump = 0; !GameObject.Find("ContestFinalBox") && jump < 10; jump++)
		{
			int round = results.round;
			string jumper = Text("jumperText"), points = Jump(leads[jump % leads.Length]);
			Console.WriteLine($"Round {round + 1}, {jumper}, take-off {leads[jump % leads.Length]} before the edge: {points}, place {Text("placeText")}");
			if (GameObject.Find("NextButton")) Press("NextButton");
		}
		Engine.Run(0.5f);
		results rs = GameObject.Find("Jumping Canvas").GetComponent<results>();
		Console.WriteLine($"Final place {80 - rs.currentContestPlace}: {Text("cashTxt")} credits, {rs.pl.iexp.exp} experience");
		rs.GetComponent<game_ui_stuff>().main();
		Engine.Run(0.5f);
		Console.WriteLine($"Menu: {Text("CreditsText")} credits, level {Text("LevelText")}");
	}
}
