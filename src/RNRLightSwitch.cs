/*
 * Tracks which light beams touch a switch, raising Activate when the first beam arrives and
 * Deactivate when the last leaves, and swapping its sprite colours to match. Beams report
 * themselves through AddLightBeam and RemoveLightBeam. The messenger-callable DeactivateSwitch
 * stops new beams from being recorded, and IsActivateOnce applies that right after the first
 * activation.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRLightSwitch : MonoBehaviour {

    public event EventsDelegatesAndEnums.NotifyHandler Activate;
    public event EventsDelegatesAndEnums.NotifyHandler Deactivate;

    public bool IsBlockLight;   // This light switch doesn't let light through and any beam colliding stays the same size (the beam source must update its size to match)
    public bool IsActivateOnce;

    bool _isActive = false;

    // Variables
    List<RNRLightBeam> _touchingBeams = new List<RNRLightBeam>();
    private bool _IsSwitchActive = true;

    // Components
    RNRSpriteEffects _spriteEffects;
    Color _multiply;
    Color _screen;
    RNRMessenger _messenger;

    // Properties
    public bool IsActive { get { return _isActive; } }

    void Awake()
    {
        _spriteEffects = GetComponent<RNRSpriteEffects>();
        _messenger = GetComponent<RNRMessenger>();

        // Find if this is a TempleDoorSwitch
        RNRForestTempleDoor templeDoor = GetComponent<RNRForestTempleDoor>();
        // A temple door on the same object opens on every activation.
        if(templeDoor != null)
        {
            Activate += OpenTempleDoor;
        }

        // The starting colours are cached so OnDeactivate can restore them.
        _multiply = _spriteEffects.Multiply;
        _screen = _spriteEffects.Screen;
    }

    void OpenTempleDoor()
    {
        GetComponent<RNRForestTempleDoor>().OpenDoor();
    }

    public void AddLightBeam( RNRLightBeam aBeam )
    {
        // A disabled switch ignores new beams but RemoveLightBeam still drops old ones, so it can
        // still deactivate.
        if (!_IsSwitchActive)
        {
            return;
        }

        if ( !_touchingBeams.Contains( aBeam ))
        {
            _touchingBeams.Add( aBeam );
        }
        UpdateSwitchState();
    }

    public void RemoveLightBeam( RNRLightBeam aBeam )
    {
        _touchingBeams.Remove( aBeam );
        UpdateSwitchState();
    }

    void UpdateSwitchState()
    {
        // The _isActive checks make events fire only on transitions: a second beam, or removing an
        // untracked beam, raises nothing.
        if(_touchingBeams.Count > 0 && !_isActive )
        {
            OnActivate();
        }
        else if(_touchingBeams.Count == 0 && _isActive )
        {
            OnDeactivate();
        }
    }

    public void OnActivate()
    {
        _isActive = true;
        _spriteEffects.Multiply = GlobalData.Instance.MultiplyReflector;
        _spriteEffects.Screen = GlobalData.Instance.ScreenReflector;
        if(Activate != null)
        {
            Activate();
        }

        // Runs after the Activate handlers, so the first activation is delivered before further
        // beams are refused.
        if (IsActivateOnce)
        {
            DeactivateSwitch();
        }
    }

    public void OnDeactivate()
    {
        _isActive = false;
        _spriteEffects.Multiply = _multiply;
        _spriteEffects.Screen = _screen;
        if(Deactivate != null)
        {
            Deactivate();
        }
    }

    [RNRMessengableAttribute]
    public void DeactivateSwitch()
    {
        _IsSwitchActive = false;
    }

    [RNRMessengableAttribute]
    public void ActivateSwitch()
    {
        _IsSwitchActive = true;
    }

}
