// Stand-in for Unity's player on the phone: starts the game and reads device commands from standard input.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		bool offline = false;
		// The path comes from GAME_DATA_PATH unless "--data" replaces it; if both leave it null or
		// empty, a "save" folder under the current directory is used.
		string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--offline":
					offline = true;
					break;
				case "--data":
					// "--data" consumes the next argument as the path, and the pre-increment stops
					// the loop from reading that path as an option.
					dataPath = args[++i];
					break;
				case "--debug-components":
					DebugComponents.Enabled = true;
					break;
				case "--aging":
					ApplicationManager.IsAgingMode = true;
					break;
				default:
					Console.Error.WriteLine("unknown argument: " + args[i]);
					// An unrecognised argument ends the program with exit code 2 before the game
					// is booted.
					return 2;
			}
		}
		if (string.IsNullOrEmpty(dataPath))
		{
			dataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
		}

		HostSession session = new HostSession();
		session.Boot(dataPath, offline);

		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			// Echoing each input line with "> " puts every command in the transcript directly
			// above its captured output.
			Console.WriteLine("> " + line);
			Console.Write(session.Execute(line));
			if (session.Quitted)
			{
				return 0;
			}
		}
		// When input ends without a quit command, the player is still shut down through the same
		// quit path.
		session.Execute("quit");
		return 0;
	}
}
