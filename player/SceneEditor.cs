// The start: the LevelCreator scene (TODO: written by the second player helper).
public static class SceneEditor {
	public static void Build() { }
}
