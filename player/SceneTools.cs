// The start: the scene author's tools (inspector switches, reached with the set command), placed beside a GameManager.
using System;
using System.IO;
using UnityEngine;
using static Build;

public static class SceneTools {
	public static void AddTo(GameObject parent, GameManager gm) {
		Obj<WriteLocations>("WriteLocations", parent).gameManager = gm;
		Obj<LevelCleanUp>("LevelCleanUp", parent).manager = gm;
		Obj<MeshTest>("MeshTest", parent).xml = new TextAsset(File.ReadAllText(DataFile("grounds.xml")));
	}

	// player/NAME in the repository above the program (or the working folder).
	static string DataFile(string name) {
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "player", name))) return Path.Combine(d.FullName, "player", name);
		throw new FileNotFoundException("player/" + name);
	}
}
