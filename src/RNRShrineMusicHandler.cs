/*
 * Crossfades between the global music and this object's own AudioSource according to the player's
 * distance. Beyond DistanceMax the music is full and the shrine is silent, inside DistanceMin it
 * is the reverse, and between them the blend is linear. Wisp dust silences both.
 */
using System.Linq;
using UnityEngine;

public class RNRShrineMusicHandler : MonoBehaviour
{
    // the instance of this (unity design is for suckerz)
    static RNRShrineMusicHandler _instance = null;
    public static RNRShrineMusicHandler Instance
    {
        get { return _instance; }
    }

    // Cache handles to those important components on thing, loaded in Start
    public AudioClip ShrineMusic;
    AudioSource _shrineAudio;
    Transform _transform;
    // distance from player to reduce music
    public float DistanceMin = 5f;
    public float DistanceMax = 10f;
    float _musicPresence = 1;


    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // Needs an AudioSource on this object.
        _shrineAudio = audio;
        _transform = transform;
    }

    /// <summary>
    /// Runs after every Update, so the music manager applies this presence on the next frame.
    /// </summary>
    void LateUpdate()
    {
        if ( GlobalData.Player != null )
        {
            float dist = Vector2.Distance( GlobalData.Player.VisualCenter.position, _transform.position );
            if ( dist > DistanceMax )
            {
                _musicPresence = 1;
            }
            else if ( dist > DistanceMin )
            {
                // With min 5, max 10 and a distance of 7.5, presence is 0.5 and the shrine plays
                // at half the music volume. Reaching this line implies dist is greater than
                // DistanceMax, so the divisor cannot be zero.
                _musicPresence = ( dist - DistanceMin ) / ( DistanceMax - DistanceMin );
            }
            else
            {
                _musicPresence = 0;
            }
        }
        else
        {
            _musicPresence = 1;
        }

        if ( GlobalData.Player != null && GlobalData.Player.IsWispDustActive )
        {
            RNRMusicManager.PresenceRatio = 0f;
            _shrineAudio.volume = 0;
            return;
        }

        RNRMusicManager.PresenceRatio = _musicPresence;
        _shrineAudio.volume = (1f - _musicPresence) * RNRSaveDataHandler.GetMusicVolume();
    }

    void OnDrawGizmos()
    {
    }
}
