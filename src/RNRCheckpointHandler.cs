/*
 * Keeps the checkpoint last passed to SetActiveCheckpoint and, on reset, returns the world to it.
 * Reset stops spawning wave spawners, releases vampires, moves the player to the respawn point,
 * reapplies the checkpoint's camera effect, layer and camera logic, then raises
 * ActiveCheckpointReset. SetActiveCheckpoint must be called before ResetToActiveCheckpoint,
 * because reset reads the stored checkpoint without a null check.
 */
using UnityEngine;

public class RNRCheckpointHandler : MonoBehaviour
{
    public event EventsDelegatesAndEnums.NotifyHandler ActiveCheckpointReset;
	
    private RNRCheckpoint _activeCheckpoint;

    /// <summary>
    /// Returns null until a checkpoint has been set, so callers can tell whether a respawn point
    /// exists yet.
    /// </summary>
    public Transform RespawnPoint
    {
        get
        {
            if (_activeCheckpoint == null)
            {
                return null;
            }
            return _activeCheckpoint.RespawnPoint;
        }
    }

    public void SetActiveCheckpoint(RNRCheckpoint aActiveCheckpoint)
    {
        _activeCheckpoint = aActiveCheckpoint;
    }

    public void ResetToActiveCheckpoint()
    {
        RNRWaveSpawner[] lWaveSpawners = FindObjectsOfType<RNRWaveSpawner>();
        for (int x = 0; x < lWaveSpawners.Length; x++)
        {
            RNRWaveSpawner lWaveSpawner = lWaveSpawners[x];
           if(lWaveSpawner.IsSpawning)
            {
                lWaveSpawner.ForceEndSpawn();
            }
        }
        RNRVampireSuckBehavior.ResetAttachedBunnyCount();
        RNRVampireSuckBehavior[] lVampires = FindObjectsOfType<RNRVampireSuckBehavior>();
        for (int x = 0; x < lVampires.Length; x++)
        {
            lVampires[x].EndOnDamage();
        }

        GlobalData.Player.transform.position = _activeCheckpoint.RespawnPoint.position;
        if (_activeCheckpoint.EffectTrigger != null)
        {
            GlobalData.Instance.CameraEffectSettings.ApplyCameraEffectSettings(_activeCheckpoint.EffectTrigger.EffectState);   
        }
        // An empty layer name leaves the player's layer membership as it is; any other name moves
        // the player's layer element into that layer.
        if(_activeCheckpoint.CheckpointLayer != string.Empty)
        {
            RNRLayerElement lPlayersLayer = GlobalData.Player.GetComponent<RNRLayerElement>();
            RNRLayerManager.RemoveElementFromLayer(lPlayersLayer);
            RNRLayerManager.AddToManager(lPlayersLayer, _activeCheckpoint.CheckpointLayer);
        }
        // The camera is snapped onto the player at the new position before the checkpoint's camera
        // trigger applies its logic; CameraTrigger must be assigned on every checkpoint used here.
        GlobalData.GameCamera.SnapToPlayer();
        _activeCheckpoint.CameraTrigger.ApplyCameraLogic();

        if(ActiveCheckpointReset != null)
        {
            ActiveCheckpointReset();
        }
    }

}
