using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// The contest, cup, world cup, ski-flying series and team world cup flow on "Jumping Canvas".
/// Lists are sorted upward, so offline places count upward too: 79 (19 for teams) is first. In a
/// team contest team t is jumpers 4t to 4t+3, so team 19 holds the device's player.
/// </summary>
public class results : MonoBehaviour {

	[Serializable]
	public class contestant {
		public int index;
		public string name;
		public int diff;
		public bool player;
		public float points, cupPoints, wcPoints, flyPoints;
		// The last round jumped in this contest: -1 before the first, and again once cut.
		public int round = -1;
	}

	[Serializable]
	public class team {
		public int index;
		public string name;
		public bool player;
		public float totalPoints;
	}

	[Serializable]
	public class hill {
		public int index;
		public hill(int level) { index = level; }
	}

	public static List<contestant> contestList;
	public static List<team> teamsList;
	public static List<hill> wcHillsList = hills(1, 55);
	public static List<hill> cupHillsList = new List<hill>();
	// The flying hills are the biggest, K 170 and up; the team world cup has one hill in eleven.
	public static List<hill> flyHillsList = hills(44, 12);
	public static List<hill> twcHillsList = new[] { 1, 12, 23, 34, 45 }.Select(l => new hill(l)).ToList();
	public static int playerNumber = 0, round = 0, cupType = 0;
	public static int currentWCHill = 0, currentCupHill = 0, currentFlyHill = 0, currentTWCHill = 0;
	public static bool isWC = false, isCup = false, isFly = false, bTeamCon = false, recordJump = false;
	// Places below these are out after the qualification and after the first round; in a team
	// contest they count teams.
	public static int playersOutQuali { get { return bTeamCon ? 8 : 30; } }
	public static int playersOutFirst { get { return bTeamCon ? 12 : 50; } }
	// Cup, world cup, flying and team points for the first 30 places.
	static int[] placePoints = { 100, 80, 60, 50, 45, 40, 36, 32, 29, 26, 24, 22, 20, 18, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 };
	static int contestLevel = -1;
	// Cleared by every start anew (restart, menu starts), so that only the next jump goes on.
	public static bool contestOn = false;

	public int kPoint = 120;
	public player pl;
	public int currentContestPlace, currentCupPlace, currentFlyPlace, currentTeamPlace, currentWCPlace;
	public Text pointsText, placeText, jumperText;
	public GameObject nextBox, contestFinalBox, cupFinalBox, wcFinalBox, flyFinalBox, teamFinalBox;

	static results () {
		buildLists();
	}

	/// <summary>
	/// Builds the jumpers and teams with the names, control and difficulty that names saved.
	/// </summary>
	public static void buildLists () {
		contestList = new List<contestant>();
		for (int i = 0; i < 80; i++) {
			contestList.Add(new contestant {
				index = i,
				name = PlayerPrefs.GetString("playerNm" + i, i == 79 ? "Player" : "Jumper " + (80 - i)),
				diff = PlayerPrefs.GetInt("playerDiff" + i, i * 5 / 80),
				player = i == 79 || PlayerPrefs.GetInt("playerCPU" + i, 1) == 0
			});
		}
		teamsList = new List<team>();
		for (int i = 0; i < 20; i++) {
			teamsList.Add(new team {
				index = i,
				name = PlayerPrefs.GetString("teamNm" + i, "Team " + (20 - i)),
				player = PlayerPrefs.GetInt("teamCPU" + i, i == 19 ? 0 : 1) == 0
			});
		}
	}

	static List<hill> hills (int first, int count) {
		return Enumerable.Range(first, count).Select(l => new hill(l)).ToList();
	}

	/// <summary>
	/// A cup is five hills in a row: cup 0 is levels 1 to 5, cup 1 levels 6 to 10, and so on.
	/// </summary>
	public static void changeCup (int cup) {
		cupType = cup;
		cupHillsList = hills(1 + cup * 5, 5);
		foreach (contestant c in contestList) {
			c.cupPoints = 0;
		}
	}

	/// <summary>
	/// Continues the saved world cup at its next hill.
	/// </summary>
	public static void loadWorldCup () {
		currentWCHill = PlayerPrefs.GetInt("wcHill", 0);
		float[] saved = Helpers.StrToObject<float[]>(PlayerPrefs.GetString("wcPoints"));
		foreach (contestant c in contestList) {
			c.wcPoints = saved == null ? 0 : saved[c.index];
		}
		Application.LoadLevel(wcHillsList[currentWCHill].index);
	}

	void Start () {
		player.wind();
		pl.changeVis(PlayerPrefs.GetInt("playerKask", 1), PlayerPrefs.GetInt("playerKomb", 1), PlayerPrefs.GetInt("playerNarty", 1));
		if (!player.tutorial && !server._this.bMultiGame) {
			if (!contestOn || contestLevel != Application.loadedLevel || nextHuman() == null) {
				newContest();
			}
			contestant c = nextHuman();
			playerNumber = contestList.Where(x => human(x) && x.round >= round - 1 && x.index < c.index).Count();
			jumperText.text = c.name;
		}
		pl.playerGo = true;
	}

	void newContest () {
		contestLevel = Application.loadedLevel;
		contestOn = true;
		round = 0;
		recordJump = false;
		foreach (contestant c in contestList) {
			c.points = 0;
			c.round = -1;
			if (isWC && currentWCHill == 0) {
				c.wcPoints = 0;
			}
			if (isFly && currentFlyHill == 0) {
				c.flyPoints = 0;
			}
		}
		if (bTeamCon && currentTWCHill == 0) {
			teamsList.ForEach(t => t.totalPoints = 0);
		}
	}

	/// <summary>
	/// In a team contest a jumper is human when his team is; the device's player always is.
	/// </summary>
	static bool human (contestant c) {
		return bTeamCon ? c.index == 79 || teamsList.Find(t => t.index == c.index / 4).player : c.player;
	}

	/// <summary>
	/// The human jumper still in the contest who jumps next in this round, or null.
	/// </summary>
	static contestant nextHuman () {
		return contestList.Where(c => human(c) && c.round == round - 1).OrderBy(c => c.index).FirstOrDefault();
	}

	static List<contestant> standing () {
		return contestList.OrderBy(c => c.round).ThenBy(c => c.points).ToList();
	}

	/// <summary>
	/// The team indexes, upward: a team's points are its four jumpers' points.
	/// </summary>
	static List<int> teamStanding () {
		return contestList.GroupBy(c => c.index / 4).OrderBy(g => g.Max(c => c.round)).ThenBy(g => g.Sum(c => c.points)).Select(g => g.Key).ToList();
	}

	/// <summary>
	/// The stats that every jump counts, the hill record and the jump's leaderboard score.
	/// </summary>
	void countJump (float points) {
		pointsText.text = points.ToString("F1") + " m";
		if (player.tutorial) {
			return;
		}
		PlayerPrefs.SetInt("playerJumpsMade", PlayerPrefs.GetInt("playerJumpsMade", 0) + 1);
		if (points >= kPoint) {
			PlayerPrefs.SetInt("playerJumpsOverK", PlayerPrefs.GetInt("playerJumpsOverK", 0) + 1);
		}
		string hillKey = "jumpsMadeHill" + Application.loadedLevel;
		PlayerPrefs.SetInt(hillKey, PlayerPrefs.GetInt(hillKey, 0) + 1);
		string recordKey = "hillRecord" + Application.loadedLevel;
		if (points > PlayerPrefs.GetFloat(recordKey, kPoint)) {
			PlayerPrefs.SetFloat(recordKey, points);
			recordJump = true;
		}
		if (ads._this) {
			ads._this.sendScoreToGoogle(points);
		}
	}

	public IEnumerator scores (bool show, float points, int landingType) {
		countJump(points);
		if (player.tutorial) {
			yield break;
		}
		contestant jumper = nextHuman();
		jumper.points += points;
		jumper.round = round;
		// The computer jumpers before him in the list have jumped by now: the place among those
		// who have jumped in this round.
		cpuJumps(jumper.index);
		placeText.text = (contestList.Count(c => c.round == round && c.points > jumper.points) + 1) + ".";
		// The landing is shown for 2 s before the next jump or the box.
		yield return new WaitForSeconds(2f);
		if (nextHuman() != null) {
			nextBox.SetActive(true);
			yield break;
		}
		// The last human of the round: the computer jumpers jump, then the cut. Rounds with no
		// human left are jumped at once.
		do {
			cpuJumps(80);
			List<contestant> order = standing();
			List<int> teamOrder = teamStanding();
			int cut = round == 0 ? playersOutQuali : round == 1 ? playersOutFirst : 0;
			for (int i = 0; i < cut; i++) {
				if (bTeamCon) {
					contestList.Where(c => c.index / 4 == teamOrder[i]).ToList().ForEach(c => c.round = -1);
				} else {
					order[i].round = -1;
				}
			}
			round++;
		} while (round < 3 && nextHuman() == null);
		if (round < 3) {
			nextBox.SetActive(true);
		} else {
			endContest();
		}
	}

	/// <summary>
	/// The computer jumpers still in this round with an index below the one given jump.
	/// </summary>
	void cpuJumps (int below) {
		foreach (contestant c in contestList.Where(x => !human(x) && x.round == round - 1 && x.index < below)) {
			c.points += cpuJump(c);
			c.round = round;
		}
	}

	float cpuJump (contestant c) {
		float skill = Mathf.Lerp(0.85f, 1.02f, c.diff / 4f) + (starter.extraDiff ? 0.04f : 0f);
		return kPoint * skill * player.npcWind * UnityEngine.Random.Range(0.92f, 1.05f);
	}

	void endContest () {
		contestOn = false;
		contestList = standing();
		List<int> teams = teamStanding();
		currentContestPlace = bTeamCon ? teams.IndexOf(19) : contestList.FindIndex(c => c.index == 79);
		PlayerPrefs.SetInt("playerJumpsCons", PlayerPrefs.GetInt("playerJumpsCons", 0) + 1);
		if (currentContestPlace == 79) {
			PlayerPrefs.SetInt("playerJumpsConsWon", PlayerPrefs.GetInt("playerJumpsConsWon", 0) + 1);
		}
		if (bTeamCon) {
			for (int i = 0; i < teams.Count; i++) {
				teamsList.Find(t => t.index == teams[19 - i]).totalPoints += placePoints[i];
			}
			teamsList = teamsList.OrderBy(t => t.totalPoints).ToList();
			currentTeamPlace = teamsList.FindIndex(t => t.index == 19);
		} else if (isCup) {
			for (int i = 0; i < placePoints.Length; i++) {
				contestList[79 - i].cupPoints += placePoints[i];
			}
			contestList = contestList.OrderBy(c => c.cupPoints).ToList();
			currentCupPlace = contestList.FindIndex(c => c.index == 79);
			if (currentCupHill == cupHillsList.Count - 1) {
				string key = "playerCupRecord" + cupType;
				PlayerPrefs.SetFloat(key, Mathf.Max(PlayerPrefs.GetFloat(key, 0f), contestList[currentCupPlace].cupPoints));
			}
		} else if (isWC) {
			for (int i = 0; i < placePoints.Length; i++) {
				contestList[79 - i].wcPoints += placePoints[i];
			}
			contestList = contestList.OrderBy(c => c.wcPoints).ToList();
			currentWCPlace = contestList.FindIndex(c => c.index == 79);
			// After the last hill a continued world cup starts anew from its first.
			PlayerPrefs.SetInt("wcHill", (currentWCHill + 1) % wcHillsList.Count);
			PlayerPrefs.SetString("wcPoints", Helpers.ObjectToStr(contestList.OrderBy(c => c.index).Select(c => c.wcPoints).ToArray()));
		} else if (isFly) {
			for (int i = 0; i < placePoints.Length; i++) {
				contestList[79 - i].flyPoints += placePoints[i];
			}
			contestList = contestList.OrderBy(c => c.flyPoints).ToList();
			currentFlyPlace = contestList.FindIndex(c => c.index == 79);
		}
		contestFinalBox.SetActive(true);
		if (ads._this) {
			ads._this.showFull();
		}
	}

	/// <summary>
	/// Goes on from a cup, world cup, flying or team world cup contest: the next hill, or the final
	/// box after the last.
	/// </summary>
	public void nextHill () {
		round = 0;
		playerNumber = 0;
		if (bTeamCon) {
			if (++currentTWCHill < twcHillsList.Count) {
				Application.LoadLevel(twcHillsList[currentTWCHill].index);
			} else {
				teamFinalBox.SetActive(true);
			}
		} else if (isCup && ++currentCupHill < cupHillsList.Count) {
			Application.LoadLevel(cupHillsList[currentCupHill].index);
		} else if (isWC && ++currentWCHill < wcHillsList.Count) {
			Application.LoadLevel(wcHillsList[currentWCHill].index);
		} else if (isFly && ++currentFlyHill < flyHillsList.Count) {
			Application.LoadLevel(flyHillsList[currentFlyHill].index);
		} else if (isCup) {
			cupFinalBox.SetActive(true);
		} else if (isWC) {
			PlayerPrefs.SetInt("wcHill", 0);
			wcFinalBox.SetActive(true);
		} else if (isFly) {
			flyFinalBox.SetActive(true);
		}
	}

	/// <summary>
	/// A multiplayer jump: the points go to the game's server, and when the game's time is over
	/// the standings give the online place, 1 being first.
	/// </summary>
	public IEnumerator multiScores (bool show, float points, int landingType) {
		countJump(points);
		string me = contestList.Find(c => c.index == 79).name;
		GameServer.Server.Submit(me, points);
		while (server._this.multiLeftTime >= 0f) {
			yield return null;
		}
		currentContestPlace = GameServer.Server.Standings().IndexOf(me) + 1;
		contestFinalBox.SetActive(true);
	}
}
