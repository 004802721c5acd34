using UnityEngine;
using System.Collections;

/// <summary>
/// The multiplayer game's client, on "serverObject" and kept across scenes: joins a game on the
/// game's server and holds its wind and the time left.
/// </summary>
public class server : MonoBehaviour {

	public static server _this;
	public bool bMultiGame = false;
	public float windX, windY;
	public float multiLeftTime = -1f;
	private GameServer.Game game;

	void Awake () {
		_this = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
		if (bMultiGame && game != null) {
			multiLeftTime = game.timeLeft;
		}
	}

	/// <summary>
	/// Joins a game under the device player's name and loads its hill with its wind.
	/// </summary>
	public IEnumerator multiGO () {
		game = GameServer.Server.Join(results.contestList.Find(x => x.index == 79).name);
		yield return null;
		windX = game.windX;
		windY = game.windY;
		multiLeftTime = game.timeLeft;
		player.tutorial = false;
		results.recordJump = false;
		results.bTeamCon = false;
		bMultiGame = true;
		Application.LoadLevel(game.level);
	}
}
