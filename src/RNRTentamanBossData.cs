using UnityEngine;

/// <summary>
/// Scene objects of the tentacle boss fight that its behaviours look up at start: the arena the
/// filth minions spawn in and the spikes raised when the boss falls.
/// </summary>
public class RNRTentamanBossData : MonoBehaviour
{
    public RNRWanderZone Arena;

    public Transform[] Spikes = new Transform[0];
}
