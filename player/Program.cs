// The start: registers the scenes, loads scene 0 and runs typed commands, one a line, until quit or the end of input.
using System;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		Scenes.Register();
		Scenes.ServerUrl = Environment.GetEnvironmentVariable("LEVEL_SERVER_URL") ?? "http://127.0.0.1:8787/";
		Commands.Run("load 0");
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			string r = Commands.Run(line);
			if (r == null) return 0;
			if (r != "") Console.WriteLine(r);
		}
		Commands.Run("quit");
		return 0;
	}
}
