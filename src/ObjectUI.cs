/*
 * Binds a UI panel to a StateEditObject and forwards its delete click to that state's Delete.
 */
using UnityEngine;

public class ObjectUI : MonoBehaviour
{
	public StateEditObject s;

	public void Initialize(StateEditObject s)
	{
		this.s = s;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void DeleteClick()
	{
		this.s.Delete();
	}
}
