/*
 * Spawns filth creatures that launch from the mouth along Bezier curves to random points near the
 * player, kept inside the arena. The number per attack grows as the Head's hit points fall and is
 * capped so tracked living filth stays within MaxFilthCount. Update activates the attack, and
 * ticks its cooldown, only while the handler is running RNRTENTAFollowPlayerBehavior. Starting
 * opens the upper mouth; both exit and completion close it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RNRTENTAFilthAttackBehavior : RNRActivateBehavior 
{
    public RNR_BOSS_TENTA_Anim_Controller AnimController;
    public RNRHealthComponent Head;
    
    public Vector3 SpawnOffset = Vector3.zero;
    public GameObject FilthPrefab;
    public float JumpHeight = -4;
    public float LandHeight;
    public float SpawnRadius = 4;
    
    public int MaxFilthCount = 40;
    public float SpawnDelay = 0.5f;
    public float SpawnInterval = 0.4f;

    public int MinSpawn5Health = 1;
    public int MaxSpawn5Health = 3;
    
    public int MinSpawn4Health = 2;
    public int MaxSpawn4Health = 4;
    
    public int MinSpawn3Health = 3;
    public int MaxSpawn3Health = 5;
    
    public int MinSpawn2Health = 4;
    public int MaxSpawn2Health = 6;
    
    public int MinSpawn1Health = 5;
    public int MaxSpawn1Health = 7;
    
    public RNRWanderZone Arena;
    
    private List<GameObject> _totalFilth = new List<GameObject>();

    private float _spawnTimer;
    private int _filthToSpawn;
    private int _spawnCounter;

    protected override void Start()
    {
        base.Start();
        ResetCooldown();
        
        // Replaces any Arena set in the inspector with the one from the scene's
        // RNRTentamanBossData, which must exist.
        RNRTentamanBossData bossData = (RNRTentamanBossData)FindObjectOfType(typeof (RNRTentamanBossData));
        Arena = bossData.Arena;

        BehaviorStarted += BeginAttack;
        BehaviorExited += EndAttack;
        BehaviorCompleted += EndAttack;
    }

    private void BeginAttack(RNRAIBehavior aBehavior)
    {
        AnimController.OpenMouthUpper();
        // Destroyed filth is pruned first so the cap below counts only living ones.
        UpdateFilthCount();
        
        int remainingHealth = Head.HitPoints;
        // Health bands: above 4 uses the 5-health range, 4 the 4-health range, down to 1 or less.
        // Random.Range with ints excludes its maximum, hence the + 1. At 3 hit points the roll is
        // 3 to 5.
        if (remainingHealth > 4)
        {
            _filthToSpawn = UnityEngine.Random.Range(MinSpawn5Health, MaxSpawn5Health + 1);    
        }
        else if (remainingHealth > 3)
        {
            _filthToSpawn = UnityEngine.Random.Range(MinSpawn4Health, MaxSpawn4Health + 1);    
        }
        else if (remainingHealth > 2)
        {
            _filthToSpawn = UnityEngine.Random.Range(MinSpawn3Health, MaxSpawn3Health + 1);    
        }
        else if (remainingHealth > 1)
        {
            _filthToSpawn = UnityEngine.Random.Range(MinSpawn2Health, MaxSpawn2Health + 1);    
        }
        else
        {
            _filthToSpawn = UnityEngine.Random.Range(MinSpawn1Health, MaxSpawn1Health + 1);    
        }

        // Example: with 38 tracked and a roll of 5, only 2 spawn.
        if (_filthToSpawn + _totalFilth.Count > MaxFilthCount)
        {
            _filthToSpawn = MaxFilthCount - _totalFilth.Count;
        }

        _spawnCounter = 0;
        _spawnTimer = 0;
    }

    private void EndAttack(RNRAIBehavior aBehavior)
    {
        AnimController.CloseMouthUpper();
    }

    public Vector3 SpawnOrigin
    {
        get { return transform.position + SpawnOffset; }
    }

    public Vector3 StartTangent
    {
        // Both tangents offset their point only on y, by JumpHeight at the start and LandHeight at
        // the end.
        get { return SpawnOrigin + new Vector3(0, JumpHeight); }
    }

    public Vector3 EndTangent
    {
        // GetEndPoint draws a new random point here, separate from the end point chosen in
        // SpawnFilth.
        get { return GetEndPoint() + new Vector3(0, LandHeight); }
    }

    public override bool Perform()
    {
        // The first spawn comes after SpawnDelay, then one every SpawnInterval: 0.5, 0.9, 1.3
        // seconds with the defaults. With zero to spawn, the attack completes once SpawnDelay has
        // passed.
        if (_spawnTimer > SpawnDelay + SpawnInterval * _spawnCounter)
        {
            if (_spawnCounter >= _filthToSpawn)
            {
                return true;
            }

            SpawnFilth();
        }

        _spawnTimer += Time.deltaTime;

        return false;
    }
    
    protected override void Update()
    {
        // base.Update is not called, so cooldown and activation depend only on this check.
        if (Handler != null
            && Handler.CurrentBehavior != null 
            && Handler.CurrentBehavior.GetType() == typeof(RNRTENTAFollowPlayerBehavior))
        {
            if (IsReady)
            {
                Handler.ActivateBehavior<RNRTENTAFilthAttackBehavior>();                
            }

            UpdateCooldown();
        }
    }

    private void UpdateFilthCount()
    {
        //Iterating backwards so that removing things from the collection wont affect iteration
        for (int i = _totalFilth.Count - 1; i >= 0 ; --i)
        {
            GameObject filth = _totalFilth[i];
            if (filth == null)
            {
                _totalFilth.Remove(filth);
            }
        }
    }

    private void SpawnFilth()
    {
        ++_spawnCounter;

        Vector3 endPoint = GetEndPoint();
        GameObject go = (GameObject)Instantiate(FilthPrefab, SpawnOrigin, RNRHelper.GetZRotation(Vector3.up));

        RNRBezierCurveMover mover = go.GetComponent<RNRBezierCurveMover>();
        mover.BeginMove(SpawnOrigin, endPoint, StartTangent, EndTangent);

        mover.StartCoroutine("DisableRendererOnStart");

        RNRAIBehaviorHandler aiHandler = go.GetComponent<RNRAIBehaviorHandler>();
        aiHandler.ActivateBehavior<RNRBezierLaunchBehavior>();

        _totalFilth.Add(go);
    }

    private Vector3 GetEndPoint()
    {
        Vector2 rand = UnityEngine.Random.insideUnitCircle;
        // insideUnitCircle scaled by SpawnRadius puts the landing point within 4 units of the
        // player by default.
        Vector3 finalPoint = GlobalData.Player.VisualCenter.position + (new Vector3(rand.x, rand.y) * SpawnRadius);

        return Arena.NormalizePoint(finalPoint); //Keep our point from being outside of the Arena
    }

    public override void DebugDraw()
    {
        base.DebugDraw();
        Gizmos.DrawSphere(SpawnOrigin, 0.5f);
    }
}
