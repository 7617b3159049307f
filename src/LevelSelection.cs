/*
 * Sets up the level-select menu. The view camera goes back to its last saved x and y, level
 * buttons are unlocked, and the drag bounds are picked by version. The free version unlocks the
 * first nine buttons; the full version unlocks all of them, uses the paid bounds and hides the
 * unlock button. Choosing a level saves the camera position first, so the menu reopens where it
 * was left.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	public Transform freeBounds;

	public Transform paidBounds;

	public GameObject unlockBtn;

	public Camera viewCamera;

	private void Start()
	{
		// Each axis is restored only if its key exists, so a missing key leaves the scene's own
		// value, and z is never changed.
		Vector3 localPosition = this.viewCamera.transform.localPosition;
		if (PlayerPrefs.HasKey("menu1camPosX"))
		{
			localPosition.x = PlayerPrefs.GetFloat("menu1camPosX");
		}
		if (PlayerPrefs.HasKey("menu1camPosY"))
		{
			localPosition.y = PlayerPrefs.GetFloat("menu1camPosY");
		}
		this.viewCamera.transform.localPosition = localPosition;
		Component[] componentsInChildren = base.gameObject.GetComponentsInChildren(typeof(LevelButton));
		// Buttons are unlocked in GetComponentsInChildren order; buttons past this count keep
		// their existing locked value.
		int num = 9;
		if (EntryPoint.fullversion)
		{
			this.draggableCamera.rootForBounds = this.paidBounds;
			num = componentsInChildren.Length;
			this.unlockBtn.SetActiveRecursively(false);
		}
		else
		{
			this.draggableCamera.rootForBounds = this.freeBounds;
		}
		for (int i = 0; i < num; i++)
		{
			LevelButton levelButton = componentsInChildren[i] as LevelButton;
			levelButton.locked = false;
		}
	}

	private void UnlockClicked()
	{
		Application.LoadLevel("InAppGooglePlay");
	}

	private void LevelEditorClicked()
	{
		Application.LoadLevel("LevelCreator");
	}

	private void Update()
	{
	}

	public void StoreCamPos()
	{
		Vector3 localPosition = this.viewCamera.transform.localPosition;
		PlayerPrefs.SetFloat("menu1camPosX", localPosition.x);
		PlayerPrefs.SetFloat("menu1camPosY", localPosition.y);
	}

	/// <summary>
	/// A locked button sends the player to the purchase scene; an unlocked one loads the scene
	/// whose index is levelNo.
	/// </summary>
	public void LevelSelected(GameObject go)
	{
		this.StoreCamPos();
		LevelButton component = go.GetComponent<LevelButton>();
		if (component.locked)
		{
			Application.LoadLevel("InAppGooglePlay");
		}
		else
		{
			Application.LoadLevel(component.levelNo);
		}
	}
}
