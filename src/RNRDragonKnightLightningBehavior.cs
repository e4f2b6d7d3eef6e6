using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools WalkerCount arc and walker pairs at Start, then runs a lightning attack that waits until
/// SpawnLightning is called. SpawnLightning puts each walker on a different random spawn point,
/// shows the walkers and the spawner, and links each walker to LightningOrigin with an arc. Perform
/// re-places the arcs every frame and switches to the slam behavior after AttackLength seconds.
/// Ending or exiting the behavior hides every pooled object.
/// </summary>
public class RNRDragonKnightLightningBehavior : RNRActivateBehavior 
{
    public Transform[] SpawnPoints;
    public GameObject LightningArcPrefab;
    public GameObject LightningWalkerPrefab;
    public GameObject LightningSpawner;

    private RNRLightningArc[] _lightningArcs;
    private RNRLightningWalker[] _walkers;

    public int WalkerCount = 5;
    public Vector3 SpawnOffset = Vector3.zero;

    public Vector3 LightningOrigin
    {
        get
        {
            return transform.position + SpawnOffset;
        }
    }

    private bool _isAttackActive;
    private float _attackTimer;

    public float AttackLength = 10;

    protected override void Start()
    {
        base.Start();

        RNRDragonBossData bossData = (RNRDragonBossData)FindObjectOfType(typeof(RNRDragonBossData));
        SpawnPoints = bossData.LightningSpawnPoints;

        BehaviorStarted += BeginLightningAttack;
        BehaviorExited += EndLightningAttack;
        BehaviorCompleted += EndLightningAttack;

        // SpawnPoints must hold at least WalkerCount entries, because SpawnLightning uses each
        // point once.
        _lightningArcs = new RNRLightningArc[WalkerCount];
        _walkers = new RNRLightningWalker[WalkerCount];

        for (int i = 0; i < WalkerCount; i++)
        {
            var arc = Instantiate(LightningArcPrefab, transform.position, Quaternion.identity) as GameObject;
            var arcScript = arc.GetComponent<RNRLightningArc>();

            var walker = Instantiate(LightningWalkerPrefab, transform.position, Quaternion.identity) as GameObject;
            var walkerScript = walker.GetComponent<RNRLightningWalker>();

            arc.gameObject.SetActive(false);
            walker.gameObject.SetActive(false);

            _lightningArcs[i] = arcScript;
            _walkers[i] = walkerScript;
        }

        LightningSpawner.gameObject.SetActive(false);
    }

    void BeginLightningAttack(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetAnimationState("Lightning In");
        // Perform does nothing until SpawnLightning sets this flag.
        _isAttackActive = false;
    }

    void EndLightningAttack(RNRAIBehavior aBehavior)
    {
        for (int i = 0; i < WalkerCount; i++)
        {
            _lightningArcs[i].gameObject.SetActive(false);
            _walkers[i].gameObject.SetActive(false);
        }

        LightningSpawner.gameObject.SetActive(false);
    }

    public void SpawnLightning()
    {
        Handler.Actor.SetAnimationState("Lightning");
        List<Transform> points = new List<Transform>(SpawnPoints);

        for (int i = 0; i < WalkerCount; i++)
        {
            // The int form of Random.Range excludes its upper bound, and removing each pick keeps
            // the points distinct. For example, 5 walkers take 5 of 8 points.
            Transform target = points[Random.Range(0, points.Count)];
            points.Remove(target);

            var arc = _lightningArcs[i];
            var walker = _walkers[i];

            walker.transform.position = target.position;
            walker.gameObject.SetActive(true);

            arc.Place(LightningOrigin, walker.transform.position);
        }

        // The spawner sits 30 units along -z from the origin.
        LightningSpawner.transform.position = LightningOrigin - Vector3.forward * 30;
        LightningSpawner.gameObject.SetActive(true);

        _isAttackActive = true;
        _attackTimer = 0;
    }

    public override bool Perform()
    {
        if (_isAttackActive)
        {
            if (_attackTimer > AttackLength)
            {
                // Returns false because the behavior finishes by handing off to the slam, not by
                // completing.
                Handler.ActivateBehavior<RNRDragonKnightSlamBehavior>();
                return false;
            }

            for (int i = 0; i < _lightningArcs.Length; i++)
            {
                var arc = _lightningArcs[i];
                var walker = _walkers[i];

                // Re-placing the arcs every frame keeps each one ending at its walker's current
                // position.
                arc.Place(LightningOrigin, walker.transform.position);
            }

            _attackTimer += Time.deltaTime;
        }

        return false;
    }

    public override void DebugDraw()
    {
        base.DebugDraw();

        for (int i = 0; i < SpawnPoints.Length; i++)
        {
            var spawn = SpawnPoints[i];

            if (spawn != null)
            {
                // Two crossed thin boxes draw a plus marker at each spawn point.
                Gizmos.DrawCube(spawn.position, new Vector3(0.25f, 0.5f));
                Gizmos.DrawCube(spawn.position, new Vector3(0.5f, 0.25f));
            }
        }
    }
}
