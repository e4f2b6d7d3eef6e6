/*
 * Base for components that react only to objects tagged "Player"; subclasses pass trigger
 * callbacks to the attempt methods and call a failure handler every frame.
 */
using UnityEngine;

public class BehaviorTrigger : MonoBehaviour
{
	public RNRAIBehavior Behavior;
	
	protected bool WasActionAttempted;
	protected bool WasActionSuccessful = true;
	
	protected void AttemptActivation(string aObjectTag)
	{
		if (aObjectTag != "Player")
		{
			return;
		}
	}
	
	protected void AttemptDeactivation(string aObjectTag)
	{
		if (aObjectTag != "Player")
		{
			return;
		}
	}
	
	/// <summary>
	/// Retries only after an attempt has been recorded as failed; WasActionSuccessful starts true.
	/// </summary>
	protected void HandleFailedActivation()
	{
		if (WasActionAttempted && !WasActionSuccessful)
		{
			AttemptActivation("Player");
		}
	}
	
	protected void HandleFailedDeactivation()
	{
		if (WasActionAttempted && !WasActionSuccessful)
		{
			AttemptDeactivation("Player");
		}
	}
}
