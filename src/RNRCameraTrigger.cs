using UnityEngine;

/// <summary>
/// An area that sets how the game camera behaves while the player is in it: the bounds and the
/// path it keeps to (none when left empty) and what it follows (the player when Target is empty).
/// A checkpoint applies its trigger again on respawn.
/// </summary>
[RequireComponent(typeof(RNRPlayerTrigger))]
public class RNRCameraTrigger : MonoBehaviour
{
    public RNRCameraBounds Bounds;
    public Transform[] Path = new Transform[0];
    public Transform Target;

    private void Start()
    {
        GetComponent<RNRPlayerTrigger>().PlayerEnter += ApplyCameraLogic;
    }

    public void ApplyCameraLogic()
    {
        RNRCameraController camera = GlobalData.GameCamera;
        camera.CameraBounds = Bounds;
        camera.Path = Path;

        if (Target != null)
        {
            camera.SetTarget(Target);
        }
        else
        {
            camera.FollowPlayer();
        }
    }
}
