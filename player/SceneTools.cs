// The start: the scene author's tools (inspector switches, reached with the set command), placed beside a GameManager.
using System.IO;
using UnityEngine;
using static Build;

public static class SceneTools {
	public static void AddTo(GameObject parent, GameManager gm) {
		Obj<WriteLocations>("WriteLocations", parent).gameManager = gm;
		Obj<LevelCleanUp>("LevelCleanUp", parent).manager = gm;
		Obj<MeshTest>("MeshTest", parent).xml = new TextAsset(File.ReadAllText(Scenes.DataFile(Path.Combine("player", "grounds.xml"))));
	}
}
