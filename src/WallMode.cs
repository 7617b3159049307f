/*
 * How StateBuildWall was started by the level editor.
 */
public enum WallMode {
	Build,
	Click
}
