// Stand-in of the effects pack's CFX_SpawnSystem (an object pool), written from the callers in src/.
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem : MonoBehaviour {
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	// An inactive instance of prefab from its pool, or a new one when all are in use.
	public static GameObject GetNextObject(GameObject prefab, bool activate) {
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool)) {
			foreach (GameObject dead in new List<GameObject>(pools.Keys)) if (dead == null) pools.Remove(dead);
			pools[prefab] = pool = new List<GameObject>();
		}
		pool.RemoveAll(g => g == null);
		GameObject go = pool.Find(g => !g.active);
		if (go == null) {
			go = (GameObject)Object.Instantiate(prefab);
			pool.Add(go);
		}
		go.SetActiveRecursively(activate);
		return go;
	}
}
