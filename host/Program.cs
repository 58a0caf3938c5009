using System;

namespace Host
{
	/// <summary>Runs the game: loads the launch scene (or the scene named by the first argument), then one command per line from standard input.</summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			using (var session = new HostSession(Console.Out, args.Length > 0 ? args[0] : HostSession.LaunchScene))
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					try
					{
						if (!session.Execute(line))
							break;
					}
					catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
					{
						Console.Error.WriteLine("bad command: " + line + " (" + e.Message + ")");
					}
				}
			}
			return 0;
		}
	}
}
