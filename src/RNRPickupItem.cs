/*
 * Calls the overridable GiveItemToPlayer when a collider tagged Player touches it.
 */
using UnityEngine;

public class RNRPickupItem : MonoBehaviour
{
	private void OnCollisionEnter(Collision aCollision)
	{
		if (aCollision.transform.tag == "Player")
		{
			this.GiveItemToPlayer();
		}
	}

	public virtual void GiveItemToPlayer()
	{
	}
}
