/*
 * Passes a loop start up the hierarchy to BeginLoopAnim, which RNRInferno defines.
 */
using UnityEngine;

public class RNRInfernoEventHelper : MonoBehaviour
{
    public void BeginLoop()
    {
        SendMessageUpwards("BeginLoopAnim");
    }
}
