/*
 * Sets up each scene as a level. Awake makes sure a game manager exists, instantiating the prefab
 * when none is found, and then registers this component as the static active level. Start calls
 * Initialize, which runs once. It places the player at the entrance whose name matches the save's
 * last exit (or at the first entrance), assigns layers, camera effects and music, and runs an
 * optional RNRLevelInitializer. After a frame delay it resumes input and fades in. The component
 * also maps spawnable names to prefabs and forwards save and checkpoint calls to sibling
 * components found during setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RNRLevelData : MonoBehaviour
{
    public string LevelName = string.Empty;
    public bool IsDungeon = false;
    public bool IsBossLevel = false;
    /// <summary>
    /// Entrances[0] is the fallback when no name matches, so the list must be non-empty whenever a
    /// player exists at setup.
    /// </summary>
    public List<RNRLevelEntrance> Entrances = new List<RNRLevelEntrance>();
    public List<RNRLayer> Layers = new List<RNRLayer>();

    /// <summary>
    /// SpawnableNames and SpawnablePrefabs are parallel lists, and the name at index i selects the
    /// prefab at index i.
    /// </summary>
    public List<string> SpawnableNames = new List<string>();
    public List<GameObject> SpawnablePrefabs = new List<GameObject>();
    public GameObject GameManagerPrefab;

    /// <summary>
    /// Static and overwritten by each Awake, so it holds the most recently awakened level.
    /// </summary>
    private static RNRLevelData _activeLevelData = null;

    private Transform _actorParent;

    public static RNRLevelData ActiveLevelData
    {
        get { return _activeLevelData; }
    }

    public static Transform ActorParent
    {
        get
        {
            return _activeLevelData._actorParent;
        }
    }

    public float FadeInSpeed = 0.25f;
    public EventsDelegatesAndEnums.CameraEffectState CameraEffectState;

    private bool _isInitialized = false;
    private RNRLevelInitializer _zoneInitializer;
    private RNRCheckpointHandler _checkpointHandler;

    public RNRCheckpointHandler CheckpointHandler
    {
        get { return _checkpointHandler; }
    }

    public List<AudioClip> LevelMusic = new List<AudioClip>();
    public string StartSong = string.Empty;
    public float DefaultMenuVolume = 0.5f;
    public float ActionMenuVolume = 0.25f;

    private void Awake()
    {
        SetupGameManager();
        // Registered after the game manager check, so GlobalData is set up before anything reads
        // ActiveLevelData.
        _activeLevelData = this;
    }

    private void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        // Later calls, including Start's call after an earlier external call, return at once.
        if (_isInitialized)
            return;

        SetupLevel();
        GlobalData.UIManager.ResizeGUI();

        RNRAchievementHandler.ClearLockedAchievements();
        RNRMusicManager.PresenceRatio = 1;

        // Started by method name, so the string must match the coroutine's method name exactly.
        StartCoroutine("FadeInAfterFrameDelay");

        _isInitialized = true;
    }

    private void SetupGameManager()
    {
        RNRGameManager gameManager = (RNRGameManager)FindObjectOfType(typeof(RNRGameManager));
        if (gameManager == null && GameManagerPrefab != null)
        {
            Instantiate(GameManagerPrefab);
            // GlobalData.Initialize runs only when this component creates the manager, not when a
            // manager already exists in the scene.
            GlobalData.Initialize();
        }
    }

    private void SetupLevel()
    {
        RNRLevelEntrance activeEntrance = null;
        if (RNRGameManager.CurrentZoneName == string.Empty)
            RNRGameManager.CurrentZoneName = LevelName;
        if (GlobalData.Player != null)
        {
            for (int i = 0; i < Entrances.Count; i++)
            {
                RNRLevelEntrance entrance = Entrances[i];
                // An entrance is chosen when its Name equals the save's LastExit, and the first
                // match wins.
                if (entrance.Name == GlobalData.Instance.ActiveSaveData.LastExit)
                {
                    activeEntrance = entrance;
                    break;
                }
            }

            if (activeEntrance == null)
                activeEntrance = Entrances[0];

            // Ladder entrances place the player at the ladder plus StartOffset and attach them to
            // the ladder. Other entrances use the entrance Transform's position, and StartOffset
            // is not applied.
            if (activeEntrance.Ladder != null)
            {
                GlobalData.Player.transform.position = activeEntrance.Ladder.transform.position + activeEntrance.StartOffset;
                GlobalData.Player.EnterLadder(activeEntrance.Ladder);
            }
            else
            {
                GlobalData.Player.transform.position = activeEntrance.Transform.position;
            }

            // An empty Layer leaves the player's start layer as it was.
            if (activeEntrance.Layer != string.Empty)
                GlobalData.Player.GetComponent<RNRLayerElement>().StartLayerName = activeEntrance.Layer;

            // Snapped after the player is placed, so the camera starts on the entrance instead of
            // moving there from its previous target.
            GlobalData.GameCamera.SnapToTarget(GlobalData.Player.VisualCenter);

            GlobalData.Player.Inventory.OnSlotAItemSelected();
            GlobalData.Player.Inventory.OnSlotBItemSelected();

            GlobalData.Player.SendMessage("InitializeAnims");

            if (activeEntrance.IsTeleportIn)
                GlobalData.Player.SetAnimationState("Teleport");
        }

        RNRGameManager.CloseMenu();
        RNRLayerManager.AssignLevelLayers(Layers);

        if (GlobalData.GameCamera != null)
            GlobalData.Instance.CameraEffectSettings.ApplyCameraEffectSettings(CameraEffectState);

        GlobalData.SetupSceneMusic(LevelMusic.ToArray());
        GlobalData.PlaySong(StartSong, true, false);



        _zoneInitializer = GetComponent<RNRLevelInitializer>();
        _checkpointHandler = GetComponent<RNRCheckpointHandler>();
        // The initializer is optional, and the warning is logged only in debug builds. The same
        // lookup sets _zoneInitializer, which SaveSceneState uses later.
        if (_zoneInitializer != null)
            _zoneInitializer.InitializeZone();
        else
        {
            if (Debug.isDebugBuild)
                Debug.LogWarning("Level Initializer was not found for this scene");
		}


        if (RNRGameManager.CurrentZoneName == string.Empty)
            RNRGameManager.SetCurrentZoneName(LevelName);
    }

    private IEnumerator FadeInAfterFrameDelay()
    {
        // Waits LevelFadeInFrameDelay end-of-frame yields, so a delay of 2 resumes input and
        // starts the fade after the second frame ends.
        for (int i = 0; i < GlobalData.Instance.LevelFadeInFrameDelay; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        RNRGameManager.ResumeInput();
        RNRGameManager.BeginFade(Color.black, 0, true, FadeInSpeed);
    }

    private void OnDrawGizmos()
    {
        for (int i = 0; i < Entrances.Count; i++)
        {
            RNRLevelEntrance entrance = Entrances[i];
            if (entrance.Transform != null)
            {
                Gizmos.DrawIcon(entrance.Transform.position, "Player Start");
            }

        }
    }

    /// <summary>
    /// Linear search by name. With duplicate names the first one wins, and it returns null when
    /// nothing matches.
    /// </summary>
    public GameObject GetSpawnable(string aName)
    {
        for (int i = 0; i < SpawnableNames.Count; i++)
        {
            string name = SpawnableNames[i];
            if (name == aName)
                return SpawnablePrefabs[i];
        }
        return null;
    }

    #region MusicManagement
    [RNRMessengableAttribute]
    public void PlayDefaultMusic()
    {

    }

    [RNRMessengableAttribute]
    public void PlayActionMusic()
    {
        
    }

    [RNRMessengableAttribute]
    public void StopMusic()
    {
        PlaySong(null);
    }

    /// <summary>
    /// Uses the legacy audio shortcut to the attached AudioSource. A null clip stops playback
    /// instead of assigning a clip.
    /// </summary>
    private void PlaySong(AudioClip aClip)
    {
        if (aClip != null)
        {
            audio.clip = aClip;
            audio.Play();
        }
        else
            audio.Stop();
    }

    private void RestoreSoundVolume()
    {
        audio.volume = 1f;
    }
    #endregion
	
	#region Handle Saving State
	
	/// <summary>
	/// Does nothing until SetupLevel has found an initializer. SetActiveCheckpoint below behaves
	/// the same way with the checkpoint handler.
	/// </summary>
	public void SaveSceneState()
	{
		if (_zoneInitializer != null)
			_zoneInitializer.SaveZoneState();
	}
	
	public void SetActiveCheckpoint(RNRCheckpoint aActiveCheckpoint)
	{
		if (_checkpointHandler!=null)
			_checkpointHandler.SetActiveCheckpoint(aActiveCheckpoint);
	}
	#endregion
}

/// <summary>
/// Serializable so entrances can be edited inline in the Entrances list. Name is matched against
/// the save's last exit, and Layer is applied only when it is not empty.
/// </summary>
[System.Serializable]
public class RNRLevelEntrance
{
    public string Name = string.Empty;
    public Transform Transform;
    public RNRLadder Ladder;
    public Vector3 StartOffset = Vector3.zero;
    public bool IsTeleportIn = false;
    public string Layer = string.Empty;
}
