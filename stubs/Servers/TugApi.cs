// Stand-in for the tug-of-war match server (/api/tugofwar/tugofwar/*): pairs two users who ask in the
// same room with the same password (0: any user), or gives a robot whose power follows the room; makes
// match ids for password rooms, takes their heartbeats, and keeps each user's gold through the results
// (1000 to begin with, 100 won or lost a match).
using System.Collections.Generic;

namespace Servers
{
	public static class TugApi
	{
		public static void Register(HttpStandIn http)
		{
			var pairing = new Pairing();
			var gold = new Dictionary<int, int>();
			var ftp = new Dictionary<int, object>();
			const string api = "/api/tugofwar/tugofwar/";
			http.Route(api + "createOneMatchId", r => JumpApi.Answer(new { match_id = pairing.NewMatch() }));
			http.Route(api + "setPasswordMatchingHeartbeat", r => JumpApi.Answer(new { room_id = JumpApi.Number(r, "room_id"), password = JumpApi.Number(r, "password") }));
			http.Route(api + "matching", r =>
			{
				int room = JumpApi.Number(r, "room_id");
				if (JumpApi.Number(r, "is_robot") == 1)
					return JumpApi.Answer(new { match_id = pairing.NewMatch(Pairing.Uid(r)), room_id = room, opper = new { uid = 0 },
						robot = new { robot_ftp = 150 + 5 * room, robot_amp_up = 30, robot_amp_down = 10 } });
				int[] match = pairing.Pair(Pairing.Uid(r), room + "/" + r["password"]);
				object opper;
				lock (ftp) opper = match != null && ftp.TryGetValue(match[1], out object known) ? known : new { uid = match?[1] ?? 0 };
				return JumpApi.Answer(new { match_id = match != null ? match[0] : JumpApi.Number(r, "match_id"), room_id = room, opper, robot = new int[0] });
			});
			http.Route(api + "uphistory", r =>
			{
				int uid = Pairing.Uid(r), won = 100 * JumpApi.Number(r, "win");
				lock (ftp) ftp[uid] = new { uid, min_ftp = JumpApi.Number(r, "min_ftp"), max_ftp = JumpApi.Number(r, "max_ftp"), ave_ftp = JumpApi.Number(r, "ave_ftp") };
				int balance;
				lock (gold) balance = gold[uid] = (gold.TryGetValue(uid, out int had) ? had : 1000) + won;
				return JumpApi.Answer(new { new_level = 1 + JumpApi.Number(r, "sweat") / 100, gold = won, source = new { gold = balance, diamond = 0 } });
			});
		}
	}
}
