/*
 * Loads LevelToLoad through the game manager with ExitName when the player enters the required
 * trigger; the public methods give animation events three ways to start a load.
 */
using UnityEngine;

[RequireComponent(typeof(RNRPlayerTrigger))]
public class RNRLevelLoadTrigger : MonoBehaviour
{
    public string LevelToLoad = string.Empty;
    public string ExitName = string.Empty;

    // Use this for initialization
    private void Start()
    {
        GetComponent<RNRPlayerTrigger>().PlayerEnter += LoadLevel;
    }

    private void LoadLevel()
    {
        RNRGameManager.LoadLevel(LevelToLoad, ExitName);
    }

    /// <summary>
    /// Unlike the other loaders, this calls Unity's async load directly and passes no ExitName.
    /// </summary>
    public void LoadLevelFromAnimator()
    {
        Application.LoadLevelAsync(LevelToLoad);
    }

    public void LoadLevelCorrectlyFromAnimator()
    {
        RNRGameManager.LoadLevel(LevelToLoad, ExitName);
    }

    public void LoadLevelCorrectlyImmediate()
    {
        RNRGameManager.LoadLevelImmediate(LevelToLoad, ExitName);
    }
}
