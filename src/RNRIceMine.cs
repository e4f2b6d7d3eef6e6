/*
 * On contact, freezes or shatters an enemy or boss that has a health component, then kills the
 * mine through its own health component if it has one.
 */
using UnityEngine;

public class RNRIceMine : MonoBehaviour {

	private void OnTriggerEnter(Collider aOther)
	{
		if(aOther.CompareTag("Enemy") || aOther.CompareTag("Boss"))
		{
			RNRHealthComponent vHealth = aOther.GetComponent<RNRHealthComponent>();
			if(vHealth != null)
			{
				vHealth.ShatterOrFreeze();
				
				RNRHealthComponent vMineHealth = GetComponent<RNRHealthComponent>();
				
				if(vMineHealth != null)
				{
					vMineHealth.KillObject();
				}
			}
		}
	}

}
