// Stand-in for the jump PK match server (/api/hop/hop/*): pairs two users who ask for a match in the
// same room (users are told apart by their bearer token), or gives a robot when asked; hands out each
// step's start power (and the robot's win rate) for the platforms the caller counts; a user match gets
// 50 steps, as the two users' route is built from their names after this answer; takes the results.
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Servers
{
	public static class JumpApi
	{
		static readonly JavaScriptSerializer Json = new JavaScriptSerializer();

		public static void Register(HttpStandIn http)
		{
			var pairing = new Pairing();
			http.Route("/api/hop/hop/matching", r => Matching(pairing, r));
			http.Route("/api/hop/hop/uphistory", r => Answer(new { new_level = 1 + Number(r, "sweat") / 100, gold = 100 * Number(r, "win"), source = new { gold = 100 * Number(r, "win"), diamond = 0 } }));
		}

		internal static int Number(HttpRequest r, string field) { int.TryParse(r[field], out int n); return n; }
		internal static HttpResponse Answer(object data) => HttpResponse.Json(Json.Serialize(new { code = 200, msg = "success", data }));

		static HttpResponse Matching(Pairing pairing, HttpRequest r)
		{
			bool robot = Number(r, "is_robot") == 1;
			int room = Number(r, "room_id"), steps = robot ? Number(r, "num") : 50;
			var info = Enumerable.Range(1, steps).Select(s => new { step = s, start_pow = 100 + 10 * s }).ToArray();
			if (robot)
				return Answer(new { match_id = pairing.NewMatch(Pairing.Uid(r)), room_id = room, my = new { info },
					robot = new { info = info.Select(i => new { i.step, i.start_pow, win_rate = 60 }) } });
			int[] match = pairing.Pair(Pairing.Uid(r), room.ToString());
			return Answer(new { match_id = match?[0] ?? 0, room_id = room, my = new { info }, opper = new { uid = match?[1] ?? 0, info } });
		}
	}

	/// <summary>Users by bearer token, and two users who ask under the same key made a match.</summary>
	public sealed class Pairing
	{
		static readonly Dictionary<string, int> uids = new Dictionary<string, int>();
		readonly Dictionary<string, int> waiting = new Dictionary<string, int>();    // key -> uid waiting there
		readonly Dictionary<int, int[]> matched = new Dictionary<int, int[]>();      // uid -> match id, opponent, until told
		int matches;

		/// <summary>The user's id: one per bearer token.</summary>
		public static int Uid(HttpRequest r)
		{
			string token = r.Headers["authorization"] ?? "";
			lock (uids) return uids.TryGetValue(token, out int uid) ? uid : uids[token] = 1001 + uids.Count;
		}

		/// <summary>A new match id; a user given a robot (uid) leaves the waiting list.</summary>
		public int NewMatch(int uid = 0)
		{
			lock (matched)
			{
				foreach (var w in waiting.Where(w => w.Value == uid).ToList()) waiting.Remove(w.Key);
				return ++matches;
			}
		}

		/// <summary>The user's match (match id, opponent) once another user has asked under the same key; null while waiting.</summary>
		public int[] Pair(int uid, string key)
		{
			lock (matched)
			{
				if (matched.TryGetValue(uid, out int[] match))
					matched.Remove(uid);
				else if (waiting.TryGetValue(key, out int other) && other != uid)
				{
					waiting.Remove(key);
					matched[other] = new[] { ++matches, uid };
					match = new[] { matches, other };
				}
				else
					waiting[key] = uid;
				return match;
			}
		}
	}
}
