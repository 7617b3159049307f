using UnityEngine;

/// <summary>
/// Holds one tool's type, variant and remaining count. GetMinCount and GetMaxCount report 0 and 50,
/// while Add and Dec change count without clamping to those bounds.
/// </summary>
public class ToolInfo : MonoBehaviour, ICountable {
	
	public string tooltype;	// BombTool, BallBreakerTool, CutterTool
	public string feature; // Bombtype
	public int count;
	public GameObject itemPrefab;

	public int GetCount() {
		return count;	
	}
	
	public void Add(int a) {
		count += a;
	}
	
	public void Dec(int a) {
		count -= a;
	}
	
	public int GetMinCount() {
		return 0;
	}
	
	public int GetMaxCount() {
		return 50;
	}
}
