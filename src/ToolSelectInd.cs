/*
 * Shows the sprite that matches the grid manager's tool mode: index 1 for BuildNode, index 2 for
 * BuildWall and index 0 for any other mode. Sprites are only switched when the choice changes, and
 * current starts as null, so the first Update always sets one. At least three sprites are
 * required.
 */
using UnityEngine;

public class ToolSelectInd : MonoBehaviour
{
	public UISprite[] sprites;

	public GameManagerGrid manager;

	private UISprite current;

	private void Start()
	{
	}

	private void Update()
	{
		UISprite sprite = this.sprites[0];
		if (this.manager.toolMode == LevelCreatorToolMode.BuildNode)
		{
			sprite = this.sprites[1];
		}
		else if (this.manager.toolMode == LevelCreatorToolMode.BuildWall)
		{
			sprite = this.sprites[2];
		}
		if (this.current != sprite)
		{
			this.sprites[0].enabled = false;
			this.sprites[1].enabled = false;
			this.sprites[2].enabled = false;
			this.current = sprite;
			this.current.enabled = true;
		}
	}
}
