using UnityEngine;

public class RNRCameraShake : MonoBehaviour
{
    // the amount to shake the camera
    public float ShakeAmount;

    /// <summary>
    /// Exposed to the messenger so other objects can trigger a shake by message.
    /// </summary>
    [RNRMessengable]
    public void ShakeCamera()
    {
        GlobalData.GameCamera.Shake(ShakeAmount);
    }
}
