// The start: the inventory example scene (TODO: written by the second player helper).
public static class SceneInventory {
	public static void Build() { }
}
