/*
 * Drops a timed series of meteors on the player, one for the boss and one for each active clone.
 * Start hooks BeginMeteorAttack to BehaviorStarted, which resets the counters and, for the Ruin,
 * gathers the boss and its clones into a shuffled list. Perform is polled each frame and fires a
 * meteor every LaunchInterval seconds. After the last meteor and a further EndDelay, it hands
 * control to RNRRuinAttackSelectBehavior. SetupMeteorAttack is separate: it picks three distinct
 * start positions from StartPoints.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RNRRuinMeteorAttackBehavior : RNRActivateBehavior
{
    private List<RNRActor> _actors = new List<RNRActor>();

    public Transform[] StartPoints = new Transform[3];
    public GameObject MeteorPrefab;
    public RNRCloneHandler CloneHandler;

    public float MeteorStartOffset = 5.0f;
    public bool IsRuin = true;
    public float LaunchInterval = 1.25f;
    public float EndDelay = 2.0f;

    private float _timer;
    private int _meteorsFired;

    //--------------------------------
    // Public Methods
    //--------------------------------

    public void SetupMeteorAttack(ref Vector3[] aStartPositions)
    {
        // Picks are made from a copy, and each pick is removed from it, so the three positions are
        // distinct and StartPoints itself is untouched. StartPoints and aStartPositions need at
        // least three entries.
        List<Transform> startPointList = new List<Transform>();
        startPointList.AddRange(StartPoints);

        for (int i = 0; i < 3; i++)
        {
            int index = UnityEngine.Random.Range(0, startPointList.Count);
            aStartPositions[i] = startPointList[index].position;
            startPointList.RemoveAt(index);
        }
    }

    //--------------------------------
    // Overriden Methods
    //--------------------------------

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginMeteorAttack;
    }

    //--------------------------------
    // Private Methods
    //--------------------------------

    private void BeginMeteorAttack(RNRAIBehavior aBehavior)
    {
        _timer = 0;
        _meteorsFired = 0;

        if (IsRuin)
        {
            _actors.Clear();
            _actors.Add(Handler.Actor);

            for (int i = 0; i < CloneHandler.CloneCount; ++i)
            {
                _actors.Add(CloneHandler.Clones[i]); 
            }

            // The list is shuffled, so the order is random.
            _actors = UnityHelper.ShuffleList(_actors);
        }
    }

    public override bool Perform()
    {
        if (IsRuin == false)
            return false;

        // Example with two active clones: three meteors fire once the timer passes 0, 1.25 and
        // 2.5. The switch happens once _meteorsFired is 3 and the timer exceeds 3 × 1.25 + 2 =
        // 5.75.
        if (_meteorsFired == CloneHandler.ActiveClones + 1 && _timer > LaunchInterval * _meteorsFired + EndDelay)
        {
            Handler.ActivateBehavior<RNRRuinAttackSelectBehavior>();
        }

        if (_timer > LaunchInterval * _meteorsFired && _meteorsFired < CloneHandler.ActiveClones + 1)
        {
            DropMeteor();
        }

        _timer += Time.deltaTime;

        return false;
    }

    private void DropMeteor()
    {
        if (IsRuin)
        {
            // Uses the first actor in shuffled order that is not already in "Big Cast", so
            // successive meteors animate different actors when possible. Null entries are skipped.
            for (int i = 0; i < _actors.Count; i++)
            {
                RNRActor actor = _actors[i];

                if (actor != null && actor.CurrentAnimationState.Name != "Big Cast")
                {
                    actor.SetAnimationState("Big Cast");
                    break;
                }
            }
        }

        Vector3 playerPos = GlobalData.Player.VisualCenter.position;
        // (-1, 1) normalized is about (-0.707, 0.707), so the default offset of 5 starts the
        // meteor about 3.54 units left of and above the player.
        Vector3 startOffset = new Vector3(-1, 1).normalized * MeteorStartOffset;
        Vector3 startPos = playerPos + startOffset;
        GameObject go = (GameObject)Instantiate(MeteorPrefab, startPos, RNRHelper.GetZRotation(playerPos - startPos));
        RNRProjectile meteor = go.GetComponent<RNRProjectile>();
        // The target is the player's position at the moment of firing, so the meteor does not
        // follow later movement.
        meteor.MoveTarget = playerPos;
        _meteorsFired++;
    }
}
