using UnityEngine;
using System.Collections.Generic;

public class RNRSwitchPresser : MonoBehaviour 
{
    /// <summary>
    /// Should this presser currently apply pressure to the switch?
    /// </summary>
    public bool CanApplyPressure = true;

    /// <summary>
    /// Distance this presser needs to be from the pressurable
    /// </summary>
    public float PressRadius = 0.5f;

    /// <summary>
    /// The transform that will be used to describe where the pressing is coming from.
    /// </summary>
    public Transform Origin;

    /// <summary>
    /// List of all pressers in the level
    /// </summary>
    public static List<RNRSwitchPresser> Pressers = new List<RNRSwitchPresser>();

    /// <summary>
    /// Event for when this switch is pressed
    /// </summary>
    public event EventsDelegatesAndEnums.NotifyHandler SwitchPressed;

    /// <summary>
    /// The switch that this presser has pressed down on most recently
    /// </summary>
    public RNRPressureSwitch Switch
    {
        get { return _switch; }
    }

    RNRPressureSwitch _switch;
    RNRMessenger _messenger;

	void Awake()
    {
        // Registered in Awake so plates see every presser from their first Update; the list is
        // static and shared across scenes until OnDestroy removes each entry.
        Pressers.Add(this);
        _messenger = GetComponent<RNRMessenger>();

        if (Origin == null)
        {
            // Falls back to the presser's own transform when no Origin is assigned.
            Origin = transform;
        }
	}

    public void OnSwitchPressed()
    {
        if (SwitchPressed != null)
        {
            SwitchPressed();
        }
    }

    /// <summary>
    /// Set the switch that this presser is currently pressing down on
    /// </summary>
    /// <param name="aSwitch"></param>
    public void SetSwitch(RNRPressureSwitch aSwitch)
    {
        _switch = aSwitch;

        // Passing null clears the pressed switch without raising SwitchPressed.
        if (Switch != null)
        {
            OnSwitchPressed();
        }
    }

    void OnDestroy()
    {
        Pressers.Remove(this);
    }

    void OnDrawGizmos()
    {
        Vector3 position = (Origin == null) ? transform.position : Origin.position;
        Gizmos.DrawWireSphere(position, PressRadius);
    }
}
