using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component has no effect at runtime.
/// </summary>
public class RNRCameraFader : MonoBehaviour
{
    // Use this for initialization
    private void Start() {}

    // Update is called once per frame
    private void Update() {}
}
