/*
 * On Awake, turns emission off for every particle system under this object; one frame later it
 * turns emission back on and restarts each system with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {
	
	ParticleSystem[] systems;

	void Awake () 
	{
		systems = GetComponentsInChildren<ParticleSystem>();

		foreach(ParticleSystem p in systems)
		{
			p.enableEmission = false;
		}

		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame ()
	{
		yield return null;

		foreach(ParticleSystem ps in systems)
		{
			ps.enableEmission = true;
			ps.Play(true);
		}
	}
}
