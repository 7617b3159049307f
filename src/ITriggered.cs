/*
 * An object that goes off when the player taps at a point.
 */
using UnityEngine;

public interface ITriggered {
	void Trigger(Vector3 pos);
}
