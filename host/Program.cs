// The host program: dotnet run --project host -- [--scene NAME] [--data DIR] [COMMANDS_FILE]
using System;
using System.Collections.Generic;
using System.IO;

static class Program {
	/// <summary>
	/// --scene and --data take the next argument. Any other argument is the commands file, and a
	/// later one replaces an earlier one.
	/// </summary>
	static void Main(string[] args) {
		string scene = "Loader", data = "data", file = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--scene") scene = args[++i];
			else if (args[i] == "--data") data = args[++i];
			else file = args[i];
		}
		GameHost.Setup(data);
		GameHost.Start(scene);
		GameHost.RunScript(file != null ? File.ReadLines(file) : StdIn());
	}

	/// <summary>
	/// Yields lazily, so each command runs as soon as its line is read, until standard input ends.
	/// </summary>
	static IEnumerable<string> StdIn() {
		string line;
		while ((line = System.Console.ReadLine()) != null) yield return line;
	}
}
