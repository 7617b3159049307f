using System;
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

	public void Set(Vector3 fromPos, Vector3 toPos)
	{
		fromPos.z = 0f;
		toPos.z = 0f;
		this.fromPos = fromPos;
		this.toPos = toPos;
		float num = Vector3.Distance(fromPos, toPos);
		Vector3 vector = toPos - fromPos;
		float z = 90f + (float)Math.Atan2(vector.y, vector.x) * 180f / 3.1415927f;
		Vector3 vector2 = fromPos + (toPos - fromPos) / 2f;
		base.transform.position = new Vector3(vector2.x, vector2.y, 0f);
		base.transform.localScale = new Vector3(1f, num, 1f);
		base.transform.localEulerAngles = new Vector3(0f, 0f, z);
	}
}
