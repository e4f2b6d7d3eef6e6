/*
 * Keeps a boss shield hidden and non-colliding until the boss activation behavior completes, then
 * fades it in and enables its collider. TurnOffShield reverses both steps and destroys the object.
 */
using UnityEngine;

public class RNRCrystalMechEnergyShield : MonoBehaviour
{

    public RNRBossActivateBehavior BossActivate;
    public RNRSpriteFader[] Faders = new RNRSpriteFader[0];

	// Use this for initialization
	private void Start () 
	{
        BossActivate.BehaviorCompleted += TurnOnShield;

        for (int i = 0; i < Faders.Length; ++i)
        {
            Faders[i].SetAlpha(0.0f);
        }

        collider.enabled = false;
	}

    private void TurnOnShield(RNRAIBehavior aBehavior)
    {
        for (int i = 0; i < Faders.Length; ++i)
        {
            Faders[i].FadeSpriteIn();
        }

        collider.enabled = true;
    }

    public void TurnOffShield()
    {
        for (int i = 0; i < Faders.Length; ++i)
        {
            Faders[i].FadeSpriteOut();
        }

        collider.enabled = false;

        // Faders needs at least one entry here; a FadeLength of 2 destroys the shield after 3
        // seconds.
        Destroy(gameObject, Faders[0].FadeLength * 1.5f);
    }
}
