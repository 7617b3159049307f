/*
 * Places and stretches a wall's transform to span two points on the z = 0 plane and keeps those
 * points in fromPos and toPos, which LevelCreator writes to the level file.
 */
using UnityEngine;

public class WallBlock : MonoBehaviour
{
	public GameObject wallSprite;

	public Vector3 fromPos;

	public Vector3 toPos;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// The transform is placed at the midpoint, its y scale is set to the length, and it is rotated
	/// about z by atan2 + 90 degrees, so its local y axis lies along the segment. For example, from
	/// (0,0) to (2,0) gives position (1,0), y scale 2 and an angle of 90.
	/// </summary>
	public void Set(Vector3 fromPos, Vector3 toPos)
	{
		fromPos.z = 0f;
		toPos.z = 0f;
		this.fromPos = fromPos;
		this.toPos = toPos;
		float distance = Vector3.Distance(fromPos, toPos);
		Vector3 dir = toPos - fromPos;
		float angle = 90f + Mathf.Atan2(dir.y, dir.x) * 180f / Mathf.PI;
		Vector3 pos = fromPos + (toPos - fromPos) / 2f;
		base.transform.position = new Vector3(pos.x, pos.y, 0f);
		base.transform.localScale = new Vector3(1f, distance, 1f);
		base.transform.localEulerAngles = new Vector3(0f, 0f, angle);
	}
}
