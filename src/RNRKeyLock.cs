/*
 * Turns an interactable into a one-use lock that, on becoming active with a key held, sends
 * Message to Target, spends one key and destroys itself.
 */
using UnityEngine;

public class RNRKeyLock : RNRInteractableObject {

    public GameObject Target;
    public string Message = "Open";
    public AudioClip KeySpentSound;

    private RNRSoundFX _soundFX;

    protected override void Start()
    {
        base.Start();

        _soundFX = GetComponent<RNRSoundFX>();

        BecomeActive += AttemptKeyAction;

    }

    void AttemptKeyAction()
    {

        if (GlobalData.Player.Inventory.KeyCount > 0)
        {
            if (Target == null)
            {
                // Checked after the key count, so with no Target the error appears only when a key
                // is held, and no key is spent.
                Debug.LogError("No Target Set for Keylock on " + name);
                return;
            }
            Target.SendMessage(Message);
            GlobalData.Player.Inventory.UseKey(1);
            if (KeySpentSound != null)
            {
                _soundFX.PlaySFX(KeySpentSound);

            }
            Destroy(this);
        }

    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
    }


	
}
