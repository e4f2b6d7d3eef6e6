/*
 * Every half second after being enabled, checks whether the particle system or any child system is
 * still alive; once none is, destroys the object, unless OnlyDeactivate is set, which just ends
 * the check.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
	
	public bool OnlyDeactivate;

	void OnEnable()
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
				if(!OnlyDeactivate)
				{
                    Destroy(gameObject);
				}
                break;
			}
        }
	}

}
