/*
 * Entering colliders' tags go to AttemptDeactivation; failed deactivations retry each frame.
 */
using UnityEngine;

public class TriggerEnterBehaviorDeactivator : BehaviorTrigger
{	
	void OnTriggerEnter(Collider aCollision)
	{
		AttemptDeactivation(aCollision.transform.tag);
	}
	
	void Update ()
	{
		HandleFailedDeactivation();
	}
}
