/*
 * The kind of a node. The level file holds the lower-cased name, which BuildManager compares.
 */
public enum NodeType {
	Normal,
	Fire,
	Weak,
	Strong,
	Static
}
