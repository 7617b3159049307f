/*
 * What a press in the level editor does: select an object, build sticks from a node or draw a wall.
 */
public enum LevelCreatorToolMode {
	Select,
	BuildNode,
	BuildWall
}
