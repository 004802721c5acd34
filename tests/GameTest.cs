/*
 * Base class for every test class here. Its constructor resets the engine, seeds Random with 7,
 * clears the plug-in fakes and sets the game's static fields to fixed values before installing the
 * scenes. xUnit builds a new instance for each test, so every test starts from the same state.
 * Because the state is static and shared, the assembly attribute turns off parallel runs. The
 * helpers find components by object name, read texts and go from the menu to a hill.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program anew: engine, plug-ins and the game's static state.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.Reset();
		UnityEngine.Random.InitState(7);
		AdMob.Reset(); GoogleIABManager.Reset(); GPGManager.Reset(); GoogleIAB.purchases.Clear(); GoogleIAB.refused.Clear();
		PlayGameServices.signedIn = PlayGameServices.signedInBefore = false;
		PlayGameServices.scores.Clear(); PlayGameServices.achievements.Clear();
		ads._this = null; ads.bRemoveTrue = false; server._this = null; GameServer.Server.current = null;
		gpg.firstTime = true; gpg.scoreFromLeadLoaded = false; gpg.onlinePoints = 0;
		results.buildLists(); results.round = results.playerNumber = 0;
		results.isWC = results.isCup = results.bTeamCon = results.recordJump = false;
		player.tempWindX = player.tempWindY = player.npcWind = 0f;
		player.windVSpeed = Vector3.zero;
		player.tutorial = false; player.touchSense = 100f; starter.extraDiff = false;
		Helpers.playerLevel = 1; game_ui_stuff.startRes = Vector2.zero; Localization.firstStart = true;
		materialChanger.isSummer = false; Screen.width = 1280; Screen.height = 720;
		Scenes.Install();
	}

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	protected static string Text(string name) => Find<Text>(name).text;
	/// <summary>
	/// results has both static state (such as round and isWC) and instance state on the Jumping
	/// Canvas component (such as currentContestPlace); this property reaches the instance.
	/// </summary>
	protected static results Results => Find<results>("Jumping Canvas");
	protected static player Jumper => Find<player>("Ski Jumper");

	/// <summary>Starts at the menu, as the engine does.</summary>
	protected static void Menu()
	{
		Engine.LoadLevel(0);
		Engine.Run(0.1f);
	}

	/// <summary>From the menu, the hill button of the level.</summary>
	protected static void Hill(int level = 1)
	{
		Menu();
		Play.Press("HillButton" + level);
	}
}
