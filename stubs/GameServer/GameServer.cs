// Stand-in for the multiplayer game's server (plain, in-process): one game at a time, with a
// hill level, a wind and an end time; it keeps the points sent and answers the standings. There
// are no other players unless a test adds their points.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameServer
{
	public class Game
	{
		public int level;
		public float windX, windY, endsAt;
		public readonly Dictionary<string, float> points = new Dictionary<string, float>();
		public float timeLeft => endsAt - Time.realtimeSinceStartup;
	}

	public static class Server
	{
		public static float gameLength = 60f;
		public static Game current;

		/// <summary>Joins the running game, or opens a new one when none runs.</summary>
		public static Game Join(string player)
		{
			if (current == null || current.timeLeft < 0)
				current = new Game
				{
					level = Random.Range(1, 56),
					windX = Random.Range(-0.5f, 0.5f),
					windY = Random.Range(-0.5f, 0.5f),
					endsAt = Time.realtimeSinceStartup + gameLength,
				};
			return current;
		}

		/// <summary>Keeps a player's best points in the running game.</summary>
		public static void Submit(string player, float points)
		{
			if (!current.points.TryGetValue(player, out float best) || points > best) current.points[player] = points;
		}

		/// <summary>The players by points, best first.</summary>
		public static List<string> Standings() => current.points.OrderByDescending(p => p.Value).Select(p => p.Key).ToList();
	}
}
