/*
 * Menu panel that adds nothing beyond the base panel's own startup.
 */
using UnityEngine;

public class RNRDungeonMapPanel : RNRMenuPanel
{
    protected override void Start()
    {
        base.Start();
    }
}
