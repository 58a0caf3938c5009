using System;

namespace Host
{
	/// <summary>Runs the game: loads the launch scene, then one command per line from standard input.</summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			using (var session = new HostSession(Console.Out))
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					if (!session.Execute(line))
						break;
				}
			}
			return 0;
		}
	}
}
