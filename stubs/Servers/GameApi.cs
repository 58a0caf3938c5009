// Stand-in for the RPG game API (http://test.gameapi.example, RPGModel and GameState): the configuration
// download list and the enemy and skill tables it names (data files in GameApi/), and each user's items
// (keyed by the bearer token, starting from GameApi/items.json), lowered by costItems and raised by the
// rewards a won gameResult posts.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace Servers
{
	public static class GameApi
	{
		static readonly string Folder = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "GameApi");
		static readonly Dictionary<string, Dictionary<string, int>> items = new Dictionary<string, Dictionary<string, int>>();

		public static void Register(HttpStandIn http)
		{
			http.Route("*/game/getGameConfigDownloads", req => HttpResponse.Json(File.ReadAllText(Path.Combine(Folder, "config.json"))));
			foreach (string table in new[] { "quest.json", "item.json" })
				http.Route("/config/" + table, req => HttpResponse.Json(File.ReadAllText(Path.Combine(Folder, table))));
			http.Route("*/game/getItems", req => Items(req, null));
			http.Route("*/game/costItems", req => Items(req, req["costItems"], -1));
			http.Route("*/game/gameResult", req => Items(req, req["win"] == "1" ? req["rewardsItems"] : null));
		}

		/// <summary>Adds sign * count for each "id:count" of the list (joined by '|') to the user's items; answers them, in UserDate's shape.</summary>
		static HttpResponse Items(HttpRequest req, string changes, int sign = 1)
		{
			string user = req.Headers["Authorization"] ?? "";
			lock (items)
			{
				if (!items.TryGetValue(user, out var own))
				{
					var start = (System.Collections.ArrayList)new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(File.ReadAllText(Path.Combine(Folder, "items.json")))["data"];
					items[user] = own = start.Cast<Dictionary<string, object>>().ToDictionary(i => i["itemid"].ToString(), i => (int)i["itemnum"]);
				}
				foreach (string change in (changes ?? "").Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries))
				{
					string[] part = change.Split(':');
					own.TryGetValue(part[0], out int count);
					own[part[0]] = count + sign * int.Parse(part[1]);
				}
				var data = own.Where(i => i.Key.All(char.IsDigit)).Select(i => new { itemid = int.Parse(i.Key), itemnum = i.Value });
				return HttpResponse.Json(new JavaScriptSerializer().Serialize(new { code = 0, msg = "success", data, gold = own.TryGetValue("gold", out int gold) ? gold : 0 }));
			}
		}
	}
}
