using System;
using UnityEngine;

public class UndoButton : MonoBehaviour
{
	private UISprite sprite;

	private CommandHistory c;

	private void Start()
	{
		this.sprite = base.GetComponent<UISprite>();
		this.c = UnityEngine.Object.FindObjectOfType(typeof(CommandHistory)) as CommandHistory;
	}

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
		if (this.c != null && this.c.UndoDescription != "N/A")
		{
			this.EnableBtn();
		}
		else
		{
			this.DisableBtn();
		}
	}
}
