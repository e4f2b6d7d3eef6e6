/*
 * Leaving colliders' tags go to AttemptActivation; failures retry each frame.
 */
using UnityEngine;

public class TriggerExitBehaviorActivator : BehaviorTrigger
{	
	void OnTriggerExit(Collider aCollision)
	{
		AttemptActivation(aCollision.transform.tag);
	}
	
	void Update ()
	{
		HandleFailedActivation();
	}
}
