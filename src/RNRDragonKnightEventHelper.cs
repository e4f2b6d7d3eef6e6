/*
 * Forwards calls to the dragon knight's lightning and breath behaviors, and each forward does
 * nothing when its target field is unassigned. SetFlyState instead sends "Fly" up the hierarchy
 * through SendMessageUpwards and does not require a receiver.
 */
using UnityEngine;

public class RNRDragonKnightEventHelper : MonoBehaviour 
{
    public RNRDragonKnightFollowPlayer FollowBehavior;
    public RNRDragonKnightLightningBehavior LightningBehavior;
    public RNRDragonKnightLaunchBehavior LaunchBehavior;
    public RNRDragonKnightBreathBehavior BreathBehavior;

	public void SpawnLightning()
    {
        if (LightningBehavior != null)
        {
            LightningBehavior.SpawnLightning();
        }
	}

    public void SetFlyState()
    {
        SendMessageUpwards("SetAnimationState", "Fly", SendMessageOptions.DontRequireReceiver);
    }

    public void BeginBreathAttack()
    {
        if (BreathBehavior != null)
        {
            BreathBehavior.BeginBreathAttack();
        }
    }

    public void StopLandingMovement()
    {
        if (BreathBehavior != null)
        {
            BreathBehavior.StopLandingMovement();
        }
    }

    public void SpawnFireBreath()
    {
        if (BreathBehavior != null)
        {
            BreathBehavior.SpawnFireBreath();
        }
    }
}
