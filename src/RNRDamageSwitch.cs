using UnityEngine;

public class RNRDamageSwitch : RNRSwitch
{
    /// <summary>
    /// The only damage type that can activate this damage switch
    /// </summary>
    public EventsDelegatesAndEnums.DamageType DamageType = EventsDelegatesAndEnums.DamageType.Shadow;

    /// <summary>
    /// Can this damage switch be toggled? If not it stays on after being toggled
    /// </summary>
    public bool IsTogglable = true;

    private RNRHealthComponent _health;

    protected override void Start()
    {
        // Base Start runs first so the enabled state is set before damage can arrive.
        base.Start();

        _health = GetComponent<RNRHealthComponent>();
        _health.DamageTaken += new EventsDelegatesAndEnums.DamageEvent(DetermineActivation);
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Determine if the correct damage type was dealt and then activate or deactivate depending on IsTogglable
    /// </summary>
    /// <param name="aDamageInfo"></param>
    void DetermineActivation(RNRDamageInfo aDamageInfo)
    {
        // Reset the HP
        _health.HitPoints = _health.MaxHP;

        // Ensure the switch is activatable
        if (!IsActivatable)
        {
            return;
        }
        // If the damage types dont match and the DamageType for this switch isnt
        // undefined then return, because this swtich shouldnt handle that damage type
        if (aDamageInfo.DamageType != DamageType && DamageType != EventsDelegatesAndEnums.DamageType.Undefined)
        {
            return;
        }

        // Is Togglable
        // Allow the switch to be set on and off
        if (IsTogglable)
        {
            if (IsActive)
            {
                // On a switch with timed deactivation this only restarts the timer; the switch
                // stays on until the timer runs out.
                Deactivate();
            }
            else
            {
                Activate();
            }
        }
        // Not Togglable
        // The switch is only set on, further hits reset the deactivation time
        else
        {
            // Set On
            if (!IsActive)
            {
                Activate();
            }
            else
            {
                // Hitting an already active non-togglable switch extends its on time instead of
                // turning it off.
                ResetDeactivationTime();
            }
        }
    }
}
