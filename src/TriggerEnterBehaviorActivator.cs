/*
 * Entering colliders' tags go to AttemptActivation; failures retry each frame.
 */
using UnityEngine;

public class TriggerEnterBehaviorActivator : BehaviorTrigger
{
	void OnTriggerEnter(Collider aCollision)
	{
		AttemptActivation(aCollision.transform.tag);
	}
	
	void Update ()
	{
		HandleFailedActivation();
	}
}
