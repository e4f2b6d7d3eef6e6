/*
 * Cycles through four fixed configurations, in order, one every SwitchTime seconds. Each
 * configuration turns off one blocker's children, fully activates the other three blockers, and
 * moves the SetDressing section to a matching state.
 */
using UnityEngine;
using System.Collections;

public class RNRRandomizedActivateDeactivate : MonoBehaviour
{
    public GameObject Blocker1;
    public GameObject Blocker2;
    public GameObject Blocker3;
    public GameObject Blocker4;

    public GameObject SetDressing;

    public float SwitchTime;

    private bool IsTiming;
    private int BlockPick;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // IsTiming is set inside the coroutine before its first yield. That happens during
        // StartCoroutine, so only one cycle runs at a time.
        if (!IsTiming)
        {
            StartCoroutine(TimedBlockDeactivate(SwitchTime));
        }
    }

    IEnumerator TimedBlockDeactivate(float inSwitchTime)
    {
        IsTiming = true;
        // BlockPick starts at 0, so the sequence is 1, 2, 3, 0, 1 and so on. The first switch
        // therefore turns off Blocker3 and moves to state 3.
        BlockPick += 1;
        if (BlockPick > 3)
        {
            BlockPick = 0;
        }

        // The configuration is chosen before the wait and applied after it.
        yield return new WaitForSeconds(inSwitchTime);

        // The mapping is: 3 gives Blocker1 and state 1, 2 gives Blocker2 and state 4, 1 gives
        // Blocker3 and state 3, and 0 gives Blocker4 and state 2. Each MoveToStateN call does
        // nothing if the section has too few states.
        if (BlockPick > 2)
        {
            Blocker1.GetComponent<RNRObjectDeactivate>().DeactivateObjects();
            Blocker2.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            Blocker3.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            Blocker4.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            SetDressing.GetComponent<RNRCrystalDungeonSection>().MoveToState1();
        }
        else if (BlockPick > 1)
        {
            Blocker1.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            Blocker2.GetComponent<RNRObjectDeactivate>().DeactivateObjects();
            Blocker3.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            Blocker4.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            SetDressing.GetComponent<RNRCrystalDungeonSection>().MoveToState4();
        }
        else if (BlockPick > 0)
        {
            Blocker1.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            Blocker2.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            Blocker3.GetComponent<RNRObjectDeactivate>().DeactivateObjects();
            Blocker4.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            SetDressing.GetComponent<RNRCrystalDungeonSection>().MoveToState3();
        }
        else
        {
            Blocker1.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            Blocker2.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            Blocker3.GetComponent<RNRObjectDeactivate>().ActivateObjects();
            Blocker4.GetComponent<RNRObjectDeactivate>().DeactivateObjects();
            SetDressing.GetComponent<RNRCrystalDungeonSection>().MoveToState2();
        }

        // Clearing the flag lets the next Update start the following cycle.
        IsTiming = false;
    }
}
