/*
 * Forwards trigger entries to DamageObject on this object or a parent.
 */
using UnityEngine;

public class RNRIceShotHelper : MonoBehaviour 
{
	private void OnTriggerEnter(Collider aOther)
	{
		SendMessageUpwards("DamageObject", aOther.gameObject); 
	}
}
