using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns incoming beams into its own ReflectBeam output. It stops reflecting while it is being
/// carried and starts again when it is put down.
/// </summary>
public class RNRLightReflector : MonoBehaviour {

    public RNRLightBeam ReflectBeam;  // Beam that this reflector will output
    public float BeamPadding;   // Used to position the beam sprite further away from the reflectors origin beting it obsured by May's sprite - yes it's ANOTHER STUPID RNRWorldSpriteUnshaded
    public AudioClip ReflectBeginSound; // Sound that plays when this reflector begins reflecting light
    public AudioClip ReflectEndSound;   // Sound that plays when this reflector ends reflecting light

    private List<RNRLightBeam> _igniteBeams = new List<RNRLightBeam>(); // Collected list of ignite beams
    private Vector3 _beamOffset = Vector3.zero;
    private Vector3 _liftPosition = Vector3.zero;
    private RNRMovableObject _movable;
    private bool _canReflectLight = true;

    private RNRSpriteEffects _spriteEffects;
    private Color _multiply;
    private Color _screen;

    private RNRSoundFX _soundFX;

    public bool CanReflectLight
    {
        get { return _canReflectLight; }
        set
        {
            _canReflectLight = value;
            if (_canReflectLight)
            {
                UpdateReflectorState();
            }
        }
    }

    void Awake()
    {
        // The local offset of the beam is kept so it can be restored after the reflector is put
        // down.
        _beamOffset = ReflectBeam.transform.localPosition;

        _movable = GetComponent<RNRMovableObject>();
        _spriteEffects = GetComponent<RNRSpriteEffects>();

        _multiply = _spriteEffects.Multiply;
        _screen = _spriteEffects.Screen;

        _soundFX = GetComponent<RNRSoundFX>();

        if(_movable != null)
        {
            _movable.InteractionBegin += DisableReflection;
            _movable.InteractionEnd += EnableReflection;
        }
    }

    void DisableReflection()
    {
        // The list is cleared before the flag is set, so the beams are dropped without calling
        // RemoveIgniteBeam. The sources still count this reflector as active until their next
        // check.
        _igniteBeams.Clear();
        CanReflectLight = false;
        UpdateReflectorState();
        // The world position is fixed at pickup so Update can pin the beam there while the
        // reflector is carried.
        _liftPosition = ReflectBeam.transform.position;
    }

    void EnableReflection()
    {
        CanReflectLight = true;
        ReflectBeam.transform.localPosition = _beamOffset;
    }

    // When a beam collides with this reflector
    public void AddIgniteBeam( RNRLightBeam aBeam )
    {
        if( !_igniteBeams.Contains( aBeam ))
        {
            _igniteBeams.Add( aBeam );
        }

        // Runs even for a beam already in the list, but the IsActive check keeps the output from
        // restarting. While carried, the beam is only recorded until the reflector is put down.
        if( _canReflectLight )
        {
            UpdateReflectorState();
        }
    }

    public void RemoveIgniteBeam( RNRLightBeam aBeam )
    {
        _igniteBeams.Remove( aBeam );
        
        UpdateReflectorState();
    }

    void UpdateReflectorState()
    {
        // The output starts and the tint and sound change only on the first beam; more beams
        // change nothing.
        if(_igniteBeams.Count > 0 && !ReflectBeam.IsActive )
        {
            ReflectBeam.ActivateBeam();
            _spriteEffects.Multiply = GlobalData.Instance.MultiplyReflector;
            _spriteEffects.Screen = GlobalData.Instance.ScreenReflector;

            if (ReflectBeginSound != null)
            {
                if (_soundFX != null)
                {
                    _soundFX.PlaySFX(ReflectBeginSound);
                }
                else
                {
                    Debug.LogError(name + " does not have an RNRSOundFXComponent, please add one");
                }
            }
        }
        else if(_igniteBeams.Count == 0)
        {
            // With zero beams this runs on every update, so the end sound can play again without a
            // matching begin.
            ReflectBeam.DeactivateBeam();
            _spriteEffects.Multiply = _multiply;
            _spriteEffects.Screen = _screen;

            if (ReflectEndSound != null)
            {
                if (_soundFX != null)
                {
                    _soundFX.PlaySFX(ReflectEndSound);
                }
                else
                {
                    Debug.LogError(name + " does not have an RNRSOundFXComponent, please add one");
                }
            }
        }
    }

    void Update()
    {
        if (_movable != null)
        {
            if (GlobalData.Player.IsInteracting && 
                GlobalData.Player.InteractionHandler.CurrentInteractionTarget == _movable)
            {
                ReflectBeam.transform.position = _liftPosition;
            }
        }
    }
}
