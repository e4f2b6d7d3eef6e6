/*
 * Leaving colliders' tags go to AttemptDeactivation; failed deactivations retry each frame.
 */
using UnityEngine;

public class TriggerExitBehaviorDeactivator : BehaviorTrigger
{	
	void OnTriggerExit(Collider aCollision)
	{
		AttemptDeactivation(aCollision.transform.tag);
	}
	
	void Update ()
	{
		HandleFailedDeactivation();
	}
}
