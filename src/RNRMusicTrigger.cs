using UnityEngine;

/// <summary>
/// Starts a song when the player enters this object's RNRPlayerTrigger.
/// </summary>
[RequireComponent( typeof( RNRPlayerTrigger ) )]
public class RNRMusicTrigger : MonoBehaviour 
{
    // when we player first walks in.
    public bool IsChangeSongOnEnter = true;
    public string EnterSongName = string.Empty;
    public bool EnterFadeSongIn = true;
    public bool EnterRestartSong = true;

	// Use this for initialization
	void Start() 
    {
        // Subscribed in Start, so the trigger component must exist before then, which
        // RequireComponent ensures.
        GetComponent<RNRPlayerTrigger>().PlayerEnter += ChangeSong;
	}

    void ChangeSong()
    {
        if ( IsChangeSongOnEnter )
        {
            PlaySong( EnterSongName, EnterFadeSongIn, EnterRestartSong );
        }
    }

    // this is so fade music can tell us about the song we want to play
    public void PlaySong( string aSongName, bool aIsFadeIn, bool aIsRestartSong )
    {
        GlobalData.PlaySong( aSongName, aIsFadeIn, aIsRestartSong );
    }

    /// <summary>
    /// Plays the enter song regardless of IsChangeSongOnEnter, for use by messages.
    /// </summary>
    [RNRMessengable]
    public void PlaySonyNow()
    {
        PlaySong( EnterSongName, EnterFadeSongIn, EnterRestartSong );
    }
}
