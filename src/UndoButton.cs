/*
 * Each frame, shows the undo button and enables its collider when CommandHistory reports an undo
 * description other than "N/A", and hides and disables it otherwise. The history is looked up once
 * in Start, and if none is found the button stays disabled.
 */
using UnityEngine;

public class UndoButton : MonoBehaviour
{
	private UISprite sprite;

	private CommandHistory history;

	private void Start()
	{
		this.sprite = base.GetComponent<UISprite>();
		this.history = FindObjectOfType(typeof(CommandHistory)) as CommandHistory;
	}

	/// <summary>
	/// Acts only when the sprite state differs, so the sprite and collider are changed only on
	/// transitions.
	/// </summary>
	private void DisableBtn()
	{
		if (this.sprite.enabled)
		{
			this.sprite.enabled = false;
			base.collider.enabled = false;
		}
	}

	private void EnableBtn()
	{
		if (!this.sprite.enabled)
		{
			this.sprite.enabled = true;
			base.collider.enabled = true;
		}
	}

	private void Update()
	{
		if (this.history != null && this.history.UndoDescription != "N/A")
		{
			this.EnableBtn();
		}
		else
		{
			this.DisableBtn();
		}
	}
}
