using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Casts a ray along the local right axis, stops it at the first blocker, and tells the switches
/// and reflectors it reaches. The sprite grows and shrinks over BeamExpandLength seconds.
/// </summary>
public class RNRLightBeam : MonoBehaviour {

    public Transform BeamSprite;        // Transform of sprite that represents beam, assists with sizing
    public float MaxBeamLength = 50f;   // Maximum length a beam can be
    public float BeamExpandLength = 1.25f;   // Time the beam takes to fully expand
    public ParticleSystem OriginParticle; // Performace heavy particle system
    public ParticleSystem HitParticle; // Performace heavy particle system
    public LayerMask ContactLayers;     // What layers this beam can interact with
    public bool IsStartActive;
    public AudioSource BeamAudio;

    bool _isBeamActive = false;         // Status of beam

    Transform _transform;               // Cached reference of this entities transform
    float _beamLength;                  // Current beam length
    float _beamWidth;                   // Current beam width
    float _beamExpandTimer;

    RNRLightReflector _reflector;

    RNRLightReflector _activeReflector;
    RNRLightReflector _parentReflector;
    RNRLightReflector _potentialReflector;

    List<RNRLightSwitch> _activeSwitches = new List<RNRLightSwitch>();
    List<RNRLightSwitch> _potentialSwitches = new List<RNRLightSwitch>();

    public bool IsActive
    {
        get { return _isBeamActive; }
    }

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        _transform = transform;

        // The reflector that owns this beam is found upward and skipped during the hit scan, so an
        // output beam does not stop on its own source.
        _parentReflector = UnityHelper.GetComponentUpward<RNRLightReflector>(_transform);
    }

    void Start()
    {
        OriginParticle.Stop();
        HitParticle.Stop();

        if(IsStartActive)
        {
            ActivateBeam();
        }
    }

    // Update is called every frame
    void Update()
    {
        // Only update beam size if active
        if(_isBeamActive)
        {
            // Reset data that we are going to check for
            _potentialSwitches.Clear();
            // The potential sets are rebuilt from scratch each frame and then compared against the
            // active sets.
            _potentialReflector = null;

            // Ray cast using collision layer to filter out layers
            List<RaycastHit> hits = new List<RaycastHit>(Physics.RaycastAll(_transform.position, _transform.right, MaxBeamLength, ContactLayers.value));

            // Sort by how close the object is
            hits.Sort(SortByDistanceToSource);

            // Check hits
            for( int i = 0; i < hits.Count; ++i)
            { 
                RaycastHit hit = hits[ i ];

                // Deterime if we have hit a light switch
                RNRLightSwitch lightSwitch = hit.transform.GetComponent<RNRLightSwitch>();
                if (lightSwitch != null)
                {
                    // Add switch to split lists
                    _potentialSwitches.Add(lightSwitch);

                    // If the light switch blocks the light, we stop scanning the rest of the hits
                    if (lightSwitch.IsBlockLight)
                    {
                        // Clamp beam size to distance
                        _beamLength = hit.distance;

                        // A blocking switch stops the scan but is still added to the switch list
                        // above, so it is lit as well.
                        break;
                    }
                }

                // Deterime if we have hit a light reflector
                RNRLightReflector lightReflector = hit.transform.GetComponent<RNRLightReflector>();
                // Reflectors always stop the beam; the hit reflector then feeds its own output
                // beam.
                if ( lightReflector != null && ( lightReflector != _parentReflector ))
                {
                    // Assign beam to new reflector
                    _potentialReflector = lightReflector;

                    // Clamp beam size to distance
                    _beamLength = hit.distance;

                    // Stop check as we have found a wall colision
                    break;
                }

                // Determine if we have hit a world block that will always prevent the light
                if( hit.transform.tag == "WorldBlock" )
                {
                    // Clamp beam size to distance
                    _beamLength = hit.distance;

                    // Stop check as we have found a wall colision
                    break;
                }
            }

            // Hits only count once the beam has fully expanded, which the clamp in ResizeBeam
            // makes an exact match. Until then switches and reflectors are not changed.
            if (Mathf.Approximately(_beamExpandTimer, BeamExpandLength))
            {
                // Determine state change
                DetermineActivation();
            }

            // Beam is on so increment timer and cap it
            _beamExpandTimer += Time.deltaTime;

            // Set position of beam audio
            if (BeamAudio != null)
            {
                // The audio source slides along the beam to the point nearest the player, never
                // past the beam end. Example: player 3 units away on a 2 unit beam gives 2.
                float distanceFromPlayer = Mathf.Min( Vector2.Distance(GlobalData.Player.VisualCenter.position, _transform.position), _beamLength);
                BeamAudio.transform.position = _transform.position + _transform.right * distanceFromPlayer;
                BeamAudio.volume = RNRSaveDataHandler.GetSFXVolume();
            }
        }
        else
        {
            // Beam is off so decrement timer and cap it
            _beamExpandTimer -= Time.deltaTime;    
        }

        // Runs while inactive too, so the sprite shrinks back to zero before the particles stop.
        ResizeBeam();
    }

    [RNRMessengableAttribute]
    public void ActivateBeam()
    {
        if(_isBeamActive)
        {
            // Repeat calls return early, so particles and audio are not restarted.
            return;
        }

        _isBeamActive = true;

        OriginParticle.Play();
        HitParticle.Play();

        if (BeamAudio != null)
        {
            BeamAudio.Play();
            BeamAudio.volume = RNRSaveDataHandler.GetSFXVolume();
        }
    }

    [RNRMessengableAttribute]
    public void DeactivateBeam()
    {
        if(!_isBeamActive)
        {
            return;
        }

        _isBeamActive = false;

        // Remove any active stuff
        for( int i = 0; i < _activeSwitches.Count; ++i )
        {
            // Every switch and reflector this beam lit is released, so none of them stay on after
            // the beam stops.
            _activeSwitches[ i ].RemoveLightBeam( this );
        }
        _activeSwitches.Clear();

        if( _activeReflector != null )
        {
            _activeReflector.RemoveIgniteBeam( this );
        }
        _activeReflector = null;

        if (BeamAudio != null)
        {
            BeamAudio.Stop();
        }
    }

    // Determines what activations and deactivations to make
    void DetermineActivation()
    {
        // Need to check if any new switches have been added and send to them add beam
        for (int i = 0; i < _potentialSwitches.Count; ++i)
        {
            RNRLightSwitch switchCheck = _potentialSwitches[i];
            // Contains checks keep each switch in the active list once, so AddLightBeam is sent
            // only when a switch is first hit.
            if (!_activeSwitches.Contains(switchCheck))
            {
                switchCheck.AddLightBeam(this);
                _activeSwitches.Add(switchCheck);
            }
        }

        // Need to check if any switches need to be removed and remove beam
        for (int i = _activeSwitches.Count - 1; i >= 0; --i)
        {
            RNRLightSwitch switchCheck = _activeSwitches[i];
            if (!_potentialSwitches.Contains(switchCheck))
            {
                switchCheck.RemoveLightBeam(this);
                _activeSwitches.Remove(switchCheck);
            }
        }

        // Check if a new reflector needs to be added
        if (_potentialReflector != null && _potentialReflector != _activeReflector)
        {
            // Remove from pervious
            if (_activeReflector != null)
            {
                _activeReflector.RemoveIgniteBeam(this);
            }

            // Set and Add ne
            _activeReflector = _potentialReflector;
            // At most one reflector holds this beam at a time; the old one is released before the
            // new one is added.
            _activeReflector.AddIgniteBeam(this);
        }
        else if (_potentialReflector == null && _activeReflector != null)
        {
            _activeReflector.RemoveIgniteBeam(this);
            _activeReflector = null;
        }
    }

    void ResizeBeam()
    {
        // Cap it
        _beamExpandTimer = Mathf.Clamp(_beamExpandTimer, 0, BeamExpandLength);
        
        // Lerp size of beam a pecentage of the way between the length and width of the hazard
        BeamSprite.position = _transform.position + _transform.right * (_beamLength / 2);

        // Padding will push the beams sprite forward to overcome the visible transparent gab at the beams start (STUPID RNRWorldSpriteUnshaded)
        float beamPadding = _activeReflector != null ? ( _beamLength * 100 ) + _activeReflector.BeamPadding  : ( _beamLength * 100 );
        // Sprite units are 100 per world unit. Example: length 2 with padding 10 gives x scale
        // 210; width is a share of 100 that grows with the timer.
        BeamSprite.localScale = new Vector3(beamPadding, (_beamExpandTimer / BeamExpandLength) * 100, 1);

        // The hit particle sits at the beam end, which only changes when a blocker clamps the
        // length.
        HitParticle.transform.position = _transform.position + _transform.right * _beamLength ;

        if(!_isBeamActive && Mathf.Approximately(_beamExpandTimer, 0) && OriginParticle.isPlaying)
        {
            OriginParticle.Stop();
            HitParticle.Stop();
        }
    }

    static int SortByDistanceToSource( RaycastHit a, RaycastHit b )
    {
        return a.distance.CompareTo( b.distance );
    }
}
