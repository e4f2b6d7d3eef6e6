/*
 * Raises or lowers every child spike after a delay, plays the matching sound, and enables or
 * disables the child contact-damage colliders to match. Each raise or lower request cancels any
 * pending change first, so the latest request wins. On a raise, the player is damaged at once if
 * their collider's bounds already overlap a spike collider's bounds.
 */
using UnityEngine;
using System.Collections;

public class RNRSpikeHandler : MonoBehaviour
{

    private RNRSpikeObject[] Spikes;
    private RNRContactDamage[] DamageColliders;

    public float RaiseDelay = 0.0f;
    public float LowerDelay;

    public bool IsBeginActive;

    public AudioClip RaiseSound;
    public AudioClip LowerSound;
    private RNRSoundFX _soundFX;

    // Use this for initialization
    void Start()
    {
        // Children are gathered once here, so spikes added later are not handled.
        Spikes = GetComponentsInChildren<RNRSpikeObject>();
        DamageColliders = GetComponentsInChildren<RNRContactDamage>();
        _soundFX = GetComponent<RNRSoundFX>();
        if (IsBeginActive)
        {
            RaiseAllSpikes();
        }
        else
        {
            LowerAllSpikes();
        }
    }

    [RNRMessengableAttribute]
    public void RaiseAllSpikes()
    {
        // Stops any pending lower before scheduling the raise.
        StopAllCoroutines();
        StartCoroutine(TimedSpikeState(RaiseDelay, true));
    }

    [RNRMessengableAttribute]
    public void LowerAllSpikes()
    {
        StopAllCoroutines();
        StartCoroutine(TimedSpikeState(LowerDelay, false));
    }

    IEnumerator TimedSpikeState(float Delay, bool DamageState)
    {
        yield return new WaitForSeconds(Delay);

        if (DamageState)
        {
            for (int i = 0; i < Spikes.Length; i++)
            {
                Spikes[i].RaiseSpike();
            }

            if (RaiseSound != null)
            {
                if (_soundFX != null)
                {
                    _soundFX.PlaySFX(RaiseSound);
                }
                else
                {
                    // A sound is assigned but there is nowhere to play it. The error is logged and
                    // the spikes still change state.
                    Debug.LogError(this.name + " does not have an RNRSoundFX component, please add one");
                }
            }
        }
        else
        {
            for (int i = 0; i < Spikes.Length; i++)
            {
                Spikes[i].LowerSpike();
            }

            if (LowerSound != null)
            {
                if (_soundFX != null)
                {
                    _soundFX.PlaySFX(LowerSound);
                }
                else
                {
                    Debug.LogError(this.name + " does not have an RNRSoundFX component, please add one");
                }
            }
        }

        // Read on every change, so the player must exist when any delay ends.
        Collider playerCollider = GlobalData.Player.collider;

        for (int i = 0; i < DamageColliders.Length; i++)
        {
            RNRContactDamage ContactDamage = DamageColliders[i];
            // Called on both raise and lower, before the collider is toggled.
            ContactDamage.ClearDamagedObjects();
            ContactDamage.collider.enabled = DamageState;
            if (DamageState)
            {

                Collider SpikeCollider = ContactDamage.collider;

                // This is an axis-aligned box overlap test, not an exact collider contact.
                if (playerCollider.bounds.Intersects(SpikeCollider.bounds))
                {
                    ContactDamage.DamageObject(GlobalData.Player.gameObject);
                }
            }
        }
    }
}
