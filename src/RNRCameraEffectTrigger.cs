/*
 * Applies the inspector-chosen camera effect state to the global camera effect settings each time
 * the required player trigger reports the player entering.
 */
using UnityEngine;

[RequireComponent(typeof(RNRPlayerTrigger))]
public class RNRCameraEffectTrigger : MonoBehaviour
{
    public EventsDelegatesAndEnums.CameraEffectState EffectState;

    // Use this for initialization
    private void Start()
    {
        GetComponent<RNRPlayerTrigger>().PlayerEnter += SwapParticle;
    }

    private void SwapParticle()
    {
        GlobalData.Instance.CameraEffectSettings.ApplyCameraEffectSettings(EffectState);
    }
}
