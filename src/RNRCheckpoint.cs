/*
 * Whenever the player enters or exits the attached trigger, registers this checkpoint as active in
 * the current level data, if there is any, then deactivates its own game object so it stops
 * reacting.
 */
using UnityEngine;

[RequireComponent(typeof(RNRPlayerTrigger))]
public class RNRCheckpoint : MonoBehaviour
{
    public Transform RespawnPoint;
    public RNRCameraTrigger CameraTrigger;
    public RNRCameraEffectTrigger EffectTrigger;
    public string CheckpointLayer;

    private void Start()
    {
        GetComponent<RNRPlayerTrigger>().PlayerEnter += SetActiveCheckpoint;
        GetComponent<RNRPlayerTrigger>().PlayerExit += SetActiveCheckpoint;
    }

    private void SetActiveCheckpoint()
    {
        if(RNRLevelData.ActiveLevelData != null)
        {
            RNRLevelData.ActiveLevelData.SetActiveCheckpoint(this);
        }

        gameObject.SetActive(false);
    }
}
