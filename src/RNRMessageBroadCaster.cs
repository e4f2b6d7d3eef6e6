/*
 * Exposes two messengable methods that send RaiseSpike or LowerSpike to every component on this
 * object and its children through BroadcastMessage.
 */
using UnityEngine;

public class RNRMessageBroadCaster : MonoBehaviour
{
    [RNRMessengable]
    public void BroadCastRaiseSpikes()
    {
        BroadcastMessage("RaiseSpike");
    }

    [RNRMessengable]
    public void BroadCastLowerSpikes()
    {
        BroadcastMessage("LowerSpike");
    }
}
