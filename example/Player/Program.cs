/*
 * Reads the arguments, where any word other than the three options names the scene and the last
 * such word wins, then builds a Host on the console and passes it one console line at a time until
 * it quits, rejects a line or input ends. PlayerPrefs are saved only on that normal exit.
 */
using System;
using System.IO;

namespace Player
{
	// dotnet run --project example/Player -- [SCENE] [--prefs FILE] [--screen WxH] [--seed N]
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = Scenes.First, prefs = DefaultPrefs();
			int width = 960, height = 640, seed = Environment.TickCount;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
				else if (args[i] == "--screen" && i + 1 < args.Length)
				{
					string[] wh = args[++i].Split('x');
					width = int.Parse(wh[0]); height = int.Parse(wh[1]);
				}
				else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
				else scene = args[i];
			}
			Host host = new Host(Console.Out, prefs, seed, width, height);
			// A scene that fails to start returns exit code 1 without saving the prefs.
			if (!host.Start(scene)) return 1;
			string line;
			while (!host.Quit && (line = Console.ReadLine()) != null)
				if (!host.Run(line)) break;
			UnityEngine.PlayerPrefs.Save();
			return 0;
		}

		// The player keeps its prefs per user, as Unity does.
		static string DefaultPrefs()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "VinnyTheViking", "prefs.txt");
		}
	}
}
