/*
 * Moves the sibling RNRCrystalDungeonSection to StateToRun only while its active state equals
 * StateToCheck; for example, with ActiveState 2 and StateToCheck 2 it moves, and with ActiveState
 * 3 nothing happens.
 */
using UnityEngine;

using EventsDelegatesAndEnums;

public class RNRCheckCrysalSectionState : MonoBehaviour
{
    private RNRCrystalDungeonSection thisCrystalDungeonSection;
    public int StateToCheck;

    public int StateToRun;

    private void Awake()
    {
        thisCrystalDungeonSection = GetComponent<RNRCrystalDungeonSection>();
    }

    [RNRMessengableAttribute]
    public void CheckStateAndRun()
    {
        if (thisCrystalDungeonSection.ActiveState == StateToCheck)
        {
            thisCrystalDungeonSection.MoveToState(StateToRun);
        }
    }
}
