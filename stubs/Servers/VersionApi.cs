// Stand-in for PC mode's version check (HttpManager.CheckVersion): GET /api/pc/version answers the newest
// release of the PC app that it holds.
namespace Servers
{
	public static class VersionApi
	{
		/// <summary>The newest release: its version and what it brings.</summary>
		public static string Newest = "1.0", Description = "";

		public static void Register(HttpStandIn http)
		{
			http.Route("/api/pc/version", req => HttpResponse.Json("{\"msg\":\"success\",\"data\":{\"version\":\"" + Newest
				+ "\",\"description\":\"" + Description.Replace("\"", "\\\"") + "\"}}"));
		}
	}
}
