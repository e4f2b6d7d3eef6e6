/*
 * Plays music through one AudioSource and remembers a resume position for each registered clip.
 * SwapAudioClip saves the outgoing clip's time and starts the incoming clip from its saved time. A
 * fade runs _musicFadeTimer down to zero, swaps to _desiredSong, then fades back up, or stops if
 * that song is null. Every frame the volume is the saved music volume times the fade ratio times
 * PresenceRatio, which other components lower. FixedUpdate keeps the child AudioListener at the
 * camera position plus its offset, or at the player.
 */
using UnityEngine;

public class RNRMusicManager : MonoBehaviour
{
    float _musicFadeTimer;
    float _pauseTime;
    AudioClip _desiredSong;
    public AudioSource MusicSource;
    Transform _audioTransform;
    public float HourglassPitch = -1f;
    public float MusicFadeLength = 1.5f;
    /// <summary>
    /// Starting at 1 with the timer at 0 makes the first song fade up from silence over
    /// MusicFadeLength.
    /// </summary>
    int _fadeDirection = 1;
    float _presenceRatio = 1f;
    AudioClip[] _availableClips = new AudioClip[0];
    float[] _pauseTimes = new float[0];

    // singleton
    static RNRMusicManager _instance = null;
    public static RNRMusicManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Static, but it goes through _instance, so it throws if no manager has woken yet; the setter
    /// clamps to 0..1.
    /// </summary>
    public static float PresenceRatio
    {
        get { return _instance._presenceRatio; }
        set { _instance._presenceRatio = Mathf.Clamp01( value ); }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // Needs an AudioListener on this object or one of its children.
        _audioTransform = GetComponentInChildren<AudioListener>().transform;
        _presenceRatio = 1f;
        // Keeps music playing while AudioListener.pause is set.
        MusicSource.ignoreListenerPause = true;
        MusicSource.enabled = false;
        MusicSource.enabled = true;
        AudioListener.volume = RNRSaveDataHandler.GetMasterVolume();
        MusicSource.volume = RNRSaveDataHandler.GetMusicVolume();
        SetSFXVolume( RNRSaveDataHandler.GetSFXVolume() );
    }

    /// <summary>
    /// Copies the clips and resets every saved position to 0, so each song starts from the
    /// beginning.
    /// </summary>
    public void SetAvailableClips( params AudioClip[] aClips )
    {
        _availableClips = new AudioClip[aClips.Length];
        _pauseTimes = new float[aClips.Length];
        for ( int i = 0; i < _availableClips.Length; i++ )
        {
            _availableClips[i] = aClips[i];
            _pauseTimes[i] = 0f;
        }
    }

    void Update()
    {
        if ( _fadeDirection != 0 )
        {
            _musicFadeTimer += Time.deltaTime * _fadeDirection;
            // For example, with MusicFadeLength 1.5 and the timer at 0.75, the ratio is 0.5.
            float fadeRatio = Mathf.Clamp01( _musicFadeTimer / MusicFadeLength );
            // The faded-out point: the swap happens here at silence, then the fade runs upward, or
            // stays at 0 when there is no song to go to.
            if ( fadeRatio == 0f )
            {
                if ( _desiredSong == null )
                {
                    _fadeDirection = 0;
                }
                else
                {
                    _fadeDirection = 1;
                }
                SwapAudioClip( _desiredSong );
            }
            else if ( fadeRatio == 1f )
            {
                _fadeDirection = 0;
                _desiredSong = null;
            }
            MusicSource.volume = fadeRatio * RNRSaveDataHandler.GetMusicVolume() * PresenceRatio;
        }
        else
        {
            MusicSource.volume = RNRSaveDataHandler.GetMusicVolume() * PresenceRatio;
        }
    }

    void FixedUpdate()
    {
        if ( GlobalData.GameCamera != null )
        {
            _audioTransform.position = GlobalData.GameCamera.transform.position + GlobalData.GameCamera.TargetOffset;
        }
        else if ( GlobalData.Player != null )
        {
            _audioTransform.position = GlobalData.Player.VisualCenter.position;
        }
    }

    public void SetMasterVolume( float aValue )
    {
        float volume = Mathf.Clamp( aValue, 0f, 1f );
        AudioListener.volume = volume;
        RNRSaveDataHandler.SetMasterVolume( volume );
    }

    public void SetMusicVolume( float aVolume )
    {
        float volume = Mathf.Clamp( aVolume, 0f, 1f );
        // Update rewrites the volume every frame from the saved value, so saving is what persists.
        if ( _fadeDirection == 0 )
        {
            MusicSource.volume = volume;
        }
        RNRSaveDataHandler.SetMusicVolume( volume );
    }

    public void SetSFXVolume( float aVolume )
    {
        float volume = Mathf.Clamp( aVolume, 0f, 1f );
        RNRSaveDataHandler.SetSFXVolume( volume );
        // Scans the whole scene on each call so every sound effect picks up the new level.
        foreach ( RNRSoundFX soundFX in FindObjectsOfType<RNRSoundFX>() )
        {
            if ( soundFX != null )
            {
                soundFX.UpdateVolume();
            }
        }
    }

    public void SetCurrentMusic( string aClipName, bool aIsFadeIn, bool aIsRestartSong )
    {
        SetCurrentMusic( GetAudioClip( aClipName ), aIsFadeIn, aIsRestartSong );
    }

    public void SetCurrentMusic( AudioClip aMusicClip, bool aIsFadeIn, bool aIsRestartSong )
    {
        // Asking for the clip that is already set does nothing. This includes null when nothing is
        // playing.
        if ( aMusicClip == MusicSource.clip )
        {
            return;
        }

        // Zeroing the saved time makes the following swap start the song from the beginning.
        if ( aMusicClip != null && aIsRestartSong )
        {
            RestartSong( aMusicClip );
        }

        if ( aIsFadeIn )
        {
            _desiredSong = aMusicClip;
            _fadeDirection = -1;
        }
        else
        {
            if ( aMusicClip != null )
            {
                MusicSource.volume = RNRSaveDataHandler.GetMusicVolume() * PresenceRatio;
                // A full timer means a later fade-out starts from full volume rather than jumping
                // down.
                _musicFadeTimer = MusicFadeLength;
                SwapAudioClip( aMusicClip );
            }
            else
            {
                MusicSource.volume = 0f;
                SwapAudioClip( null );
                _musicFadeTimer = 0f;
            }
            _fadeDirection = 0;
        }
    }

    /// <summary>
    /// Returns the first registered clip with this name, or null, which callers treat as silence.
    /// </summary>
    public AudioClip GetAudioClip( string aClipName )
    {
        for ( int i = 0; i < _availableClips.Length; i++ )
        {
            AudioClip clip = _availableClips[i];
            if ( clip != null && clip.name == aClipName )
            {
                return clip;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches by reference, while the saved-time helpers below match by name.
    /// </summary>
    public void RestartSong( AudioClip aClip )
    {
        for ( int i = 0; i < _availableClips.Length; i++ )
        {
            if ( aClip == _availableClips[i] )
            {
                _pauseTimes[i] = 0f;
            }
        }
    }

    public void FadeOutMusic()
    {
        SetCurrentMusic( (AudioClip)null, true, false );
    }

    public void PauseMusic()
    {
        // Kept apart from the per-clip positions, so pausing does not change where a swapped-out
        // song resumes.
        _pauseTime = MusicSource.time;
        MusicSource.Pause();
    }

    public void ResumeMusic()
    {
        MusicSource.time = _pauseTime;
        MusicSource.Play();
    }

    void SwapAudioClip( AudioClip aClip )
    {
        if ( MusicSource.clip != null )
        {
            SavePauseTime( MusicSource.clip );
        }

        MusicSource.clip = aClip;

        if ( MusicSource.clip != null )
        {
            MusicSource.time = GetPauseTime( MusicSource.clip );
            MusicSource.Play();
        }
        else
        {
            MusicSource.Stop();
        }
    }

    /// <summary>
    /// Every registered entry with the same name receives the current time.
    /// </summary>
    void SavePauseTime( AudioClip aClip )
    {
        for ( int i = 0; i < _availableClips.Length; i++ )
        {
            AudioClip clip = _availableClips[i];
            if ( clip != null && clip.name == aClip.name )
            {
                _pauseTimes[i] = MusicSource.time;
            }
        }
    }

    /// <summary>
    /// A clip that is not registered resumes at 0.
    /// </summary>
    float GetPauseTime( AudioClip aClip )
    {
        for ( int i = 0; i < _availableClips.Length; i++ )
        {
            AudioClip clip = _availableClips[i];
            if ( clip != null && aClip.name == clip.name )
            {
                return _pauseTimes[i];
            }
        }
        return 0f;
    }
}
