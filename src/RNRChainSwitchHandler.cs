using UnityEngine;

public class RNRChainSwitchHandler : MonoBehaviour 
{
    public RNRDamageSwitch[] Switches = new RNRDamageSwitch[0];

    /// <summary>
    /// Event for when all switches are successfully activated
    /// </summary>
    public event EventsDelegatesAndEnums.NotifyHandler AllSwitchesActive;

    RNRMessenger _messenger;

	// Use this for initialization
	void Start () 
    {
        _messenger = GetComponent<RNRMessenger>();

        for (int i = 0; i < Switches.Length; i++)
        {
            // Every switch's Activated event triggers the check, so the handler runs once per
            // activation of any switch.
            Switches[i].Activated += new EventsDelegatesAndEnums.NotifyHandler(CheckGlobalActivation);
        }
	}

    /// <summary>
    /// Check and see if all the swithces are now active
    /// </summary>
    void CheckGlobalActivation()
    {
        // Make sure we are using Lightning
        INVLightning lightning = GlobalData.Player.Inventory.SlotAItem as INVLightning;
        if (lightning != null)
        {
            // Make sure all switches are active
            for (int i = 0; i < Switches.Length; i++)
            {
                RNRDamageSwitch rdsSwitch = Switches[i];
                RNRLightningInteractable interactable = rdsSwitch.GetComponent<RNRLightningInteractable>();
                // A switch counts as active only if its lightning interactable is currently among
                // the lightning's targets, not by the switch's own IsActive.
                if (!lightning.Targets.Contains(interactable))
                {
                    return;
                }
            }

            // IF ALL SWITCHES ARE ACTIVE ALERT SUBS
            if (AllSwitchesActive != null)
            {
                AllSwitchesActive();
            }

            // Unsub from all switches
            for (int i = 0; i < Switches.Length; i++)
            {
                // Unsubscribing makes the event fire at most once; removing a new delegate
                // instance works because delegate equality compares target and method.
                Switches[i].Activated -= new EventsDelegatesAndEnums.NotifyHandler(CheckGlobalActivation);
            }
        }
    }
}
