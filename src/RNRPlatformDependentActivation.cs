using UnityEngine;

public class RNRPlatformDependentActivation : MonoBehaviour
{
    public EventsDelegatesAndEnums.RNRPlatform Platform;

    // Use this for initialization
    private void Start()
    {
        // The object stays active only when PS3 is selected in the inspector; the running platform
        // is never checked.
        if (Platform != EventsDelegatesAndEnums.RNRPlatform.PS3)
        {
            gameObject.SetActive(false);
        }
    }
}
