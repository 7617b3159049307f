/*
 * The material of a stick and of the nodes it joins; BuildManager picks the construct by it.
 */
public enum StickMaterial {
	Wood,
	Iron,
	Stone
}
