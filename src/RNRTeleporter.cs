/*
 * Moves the player to TeleportLocation behind a full black screen fade. It can be started by
 * trigger entry or by calling TeleportPlayer directly. BeginFade starts the fade out, blocks input
 * and raises _isTeleporterActive. The UI manager's DesiredFadeReached event then calls
 * TeleportPlayer, which moves the player and camera, raises Completed, resumes input and fades
 * back in.
 */
using UnityEngine;

public class RNRTeleporter : MonoBehaviour
{
    public Transform TeleportLocation;

    public Transform CameraLocation;
    public bool IsSetFacing = false;

    public bool IsTeleportOnEnter = true;
    public EventsDelegatesAndEnums.ComplexDirection FacingDirection =
        EventsDelegatesAndEnums.ComplexDirection.North;

    private bool _isTeleporterActive = false;

    public event EventsDelegatesAndEnums.NotifyHandler Completed;

    private RNRMessenger _messenger = null;

	

    private void Start()
    {
        _messenger = GetComponent<RNRMessenger>();
        // Every teleporter listens to the same global event; the active flag decides which one
        // responds.
        GlobalData.UIManager.DesiredFadeReached += FadeDuringTeleport;
    }

    private void FadeDuringTeleport()
    {
        // Fades started for other reasons also raise this event, and are ignored unless this
        // teleporter began the sequence.
        if(_isTeleporterActive)
        {
            TeleportPlayer();
        }
    }

	private void PerformTeleport()
	{
	}


    private void OnTriggerEnter(Collider aOther)
    {
        if(IsTeleportOnEnter && aOther.tag == "Player")
        {
            BeginTeleport();
        }
    }

    private void BeginTeleport()
    {
        // Fade the screen out; the teleport happens once the fade is complete
        RNRGameManager.BeginFade(Color.black, 1.0f, true);

        _isTeleporterActive = true;

        GlobalData.Player.EndAllPlayerActions();

        RNRGameManager.PreventInput();
    }

    // Called when the screen fades out completely
    public void TeleportPlayer()
    {
        // Just in case something weird happens
        GlobalData.Player.ExitLadder();
        // The player is moved while the screen is fully black, so the jump is not visible.
        GlobalData.Player.transform.position = TeleportLocation.position;

        if(IsSetFacing)
        {
            GlobalData.Player.ForceSetFacingDirection(RNRHelper.ComplexDirectionToXYVector(FacingDirection));
        }

        // Camera bounds and path are cleared before snapping, so the new location is not
        // constrained by the previous area's settings.
        GlobalData.GameCamera.RemoveBounds();
        GlobalData.GameCamera.RemovePath();
        if(CameraLocation != null)
        {
            GlobalData.GameCamera.SnapToTarget(CameraLocation);
        }
        else
        {
            GlobalData.GameCamera.SnapToPlayer();
        }

        // The flag is cleared before the fade back in, so a later DesiredFadeReached does not
        // teleport the player a second time.
        _isTeleporterActive = false;

        OnComplete();

        RNRGameManager.BeginFade(Color.black, 0.0f, true);
        GlobalData.GameCamera.FollowPlayer();
    }

    public void OnComplete()
    {
        // Let the world know that the teleport is complete
        if(Completed != null)
        {
            Completed();
        }

        // Input is resumed here rather than in TeleportPlayer, so calling OnComplete alone also
        // restores control.
        RNRGameManager.ResumeInput();
    }

    // Editor stuff

    private void OnDrawGizmos()
    {
        RNRHole hole = GetComponent<RNRHole>();
        if(hole == null)
        {
            Gizmos.DrawIcon(transform.position, "Teleporter", false);

            if(TeleportLocation != null)
            {
                Gizmos.DrawIcon(TeleportLocation.position, "Teleporter", false);
            }
        }
    }
}
