/*
 * Base class for scene-specific setup. InitializeZone and SaveZoneState are empty virtual hooks
 * that subclasses override. RNRLevelData calls the first during level setup and the second from
 * SaveSceneState. The helpers record and check named level properties in the active save data, and
 * put scene objects into a given state directly, such as opening doors or bomb walls, disabling
 * triggers, switches or colliders, or jumping an animation to its last frame.
 */
using System;
using UnityEngine;

public class RNRLevelInitializer : MonoBehaviour
{
    public virtual void InitializeZone()
    {
    }

    public virtual void SaveZoneState()
    {
    }

    #region Common Data Modifications

    public void SaveProperty(string aPropertyName)
    {
        GlobalData.Instance.ActiveSaveData.AddLevelProperty(aPropertyName);
    }

    public bool HasProperty(string aPropertyName)
    {
        // True only if the active save's LevelProperties already contains the exact name.
        return GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(aPropertyName);
    }

    #endregion Common Data Modifications

    #region Common Object Modifications

    public void DisablePlayerTrigger(RNRPlayerTrigger aTrigger)
    {
        aTrigger.DisableTrigger();
    }

    public void DeleteObject(GameObject aObject)
    {
        Destroy(aObject);
    }

    /// <summary>
    /// Activates the wall object but disables its collider, so the wall is visible but no longer
    /// blocks anything.
    /// </summary>
    public void OpenBombWall(RNRBombWall BombWall)
    {
        BombWall.gameObject.SetActive(true);
        BombWall.collider.enabled = false;
    }

    public void OpenDoor(RNRDoor aDoor)
    {
        aDoor.ToggleOpen(true);
        aDoor.SetInitialized();
    }

    public void OpenDoor(RNRForestTempleDoor aDoor)
    {
        aDoor.OpenDoor();
    }
	
	public void CloseDoor(RNRDoor Door)
	{
		Door.ToggleOpen(false);
	}

    /// <summary>
    /// Playing and then setting time to the clip length lets Sample pose the object at the last
    /// frame immediately. Disabling the state afterwards stops it from advancing further.
    /// </summary>
    public void SetAnimToEnd(Animation aAnimation, string animName)
    {
        aAnimation.Play(animName);
        aAnimation[animName].time = aAnimation[animName].length;
        aAnimation.Sample();
        aAnimation[animName].enabled = false;
    }

    public void DeactivateCollider(Collider aCollider)
    {
        aCollider.enabled = false;
    }

    public void ActivateCollider(Collider aCollider)
    {
        aCollider.enabled = true;
    }

    public void DeactivatePressure(RNRPressureSwitch PressureSwitch)
    {
        PressureSwitch.Disable();
    }

    public void ActivatePressure(RNRPressureSwitch PressureSwitch)
    {
        PressureSwitch.Enable();
    }
    #endregion Common Object Modifications

}
