using UnityEngine;

public class RNRPlatformDependentActivation : MonoBehaviour
{
    public EventsDelegatesAndEnums.RNRPlatform Platform;

    // Use this for initialization
    private void Start()
    {
        // The object stays active only on the platform selected in the inspector.
        EventsDelegatesAndEnums.RNRPlatform runningPlatform = EventsDelegatesAndEnums.RNRPlatform.StandAlone;

#if UNITY_PS4
        runningPlatform = EventsDelegatesAndEnums.RNRPlatform.PS4;
#elif UNITY_PSP2
        runningPlatform = EventsDelegatesAndEnums.RNRPlatform.PSVita;
#elif UNITY_IOS
        runningPlatform = EventsDelegatesAndEnums.RNRPlatform.iOS;
#elif UNITY_ANDROID
        runningPlatform = EventsDelegatesAndEnums.RNRPlatform.Android;
#elif UNITY_XBOXONE
        runningPlatform = EventsDelegatesAndEnums.RNRPlatform.Xone;
#endif

        if (Platform != runningPlatform)
        {
            gameObject.SetActive(false);
        }
    }
}
