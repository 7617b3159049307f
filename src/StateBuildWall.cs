/*
 * Editor state for drawing a wall. In Click mode, Start spawns a wall, records it as a command,
 * snaps handle1 to the pointer and makes handle2 the handle that follows it. Each Update snaps the
 * moved handle to the grid and stretches the wall between the two handles, and releasing the mouse
 * ends the state.
 */
using UnityEngine;

public class StateBuildWall : StateBase
{
	public GameObject wallPrefab;

	public WallMode wallMode;

	public GameObject handle1;

	public GameObject handle2;

	public GameObject movedHandle;

	public WallBlock activeWallblock;

	public GameManagerGrid manager;

	private void Start()
	{
		Debug.Log("StateBuildWall start");
		if (this.wallMode == WallMode.Click)
		{
			GameObject wallObject = Instantiate(this.wallPrefab) as GameObject;
			this.activeWallblock = wallObject.GetComponent<WallBlock>();
			// The add command is stored but not executed here; the wall already exists because it
			// was instantiated just above.
			CmdAddWall newcmd = new CmdAddWall(this.manager, this.activeWallblock);
			this.manager.StoreCommand(newcmd);
			Vector3 point = this.GetMousePoint(Input.mousePosition);
			this.SnapToGrid(point, ref point);
			this.handle1.transform.position = point;
			this.movedHandle = this.handle2;
			// Calls Update at once, so the wall spans both handles on its first frame.
			this.Update();
		}
	}

	private void Update()
	{
		if (this.wallMode == WallMode.Click && Input.GetMouseButtonUp(0))
		{
			this.EndState();
		}
		if (this.movedHandle != null)
		{
			Vector3 point = this.GetMousePoint(Input.mousePosition);
			this.SnapToGrid(point, ref point);
			this.movedHandle.transform.position = point;
		}
		// Runs on every frame, so activeWallblock must already be assigned; in this state only
		// Click-mode Start assigns it.
		this.activeWallblock.Set(this.handle1.transform.position, this.handle2.transform.position);
	}
}
