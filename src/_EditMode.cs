/*
 * Whether StateEditCannon moves its cannon with the pointer.
 */
public enum _EditMode {
	None,
	Moving
}
