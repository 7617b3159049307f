/*
 * Checks the particle system every half second and, once it and its children have finished, either
 * deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{	
	public bool OnlyDeactivate;
	
	void Start()
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			if(!particleSystem.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					gameObject.SetActiveRecursively(false);
				}
				else
					GameObject.Destroy(gameObject);
				// Breaking ends the coroutine, so the check never runs again after cleanup.
				break;
			}
		}
	}
}
