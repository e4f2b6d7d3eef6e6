/*
 * Runs the meteor attack. The boss rises and falls along an authored height curve while the camera
 * turns back to the player. Once, after MeteorSpawnDelay, meteors fall onto the player's arena
 * section, and onto one more unoccupied section when the shield is missing or broken. The behavior
 * completes after BehaviorLength seconds. EndAttack handles both completion and exit, so the
 * camera always goes back to following the boss.
 */
using System;
using UnityEngine;

public class RNRCrystalMechMeteorAttack : RNRActivateBehavior
{
    public RNRHealthComponent Shield;
    public GameObject MeteorPrefab;
    public float Speed = 10f;
    public float BehaviorLength = 5f;
    /// <summary>
    /// Height offset over time in seconds. The default rises to 25 at 2.5 s and returns to 0 at 5
    /// s, matching the default BehaviorLength.
    /// </summary>
    public AnimationCurve YPositionOffset = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(2.5f, 25f), new Keyframe(5f, 0f));
    public float MeteorSpawnDelay = 2f;
    public float MinStartDistance = 10f;
    public float MaxStartDistance = 15f;
    public GameObject WarningPrefab;
    public float WarningDestroyDelay = 3f;

    private Vector3 _startPoint = Vector3.zero;
    private float _timer;
    private bool _attackStarted;
    private RNRCrystalMechBossData _bossData;

	protected override void Start ()
	{
        base.Start();
        
        RNRCrystalMechBossData[] dataObjs = UnityEngine.Object.FindObjectsOfType(typeof(RNRCrystalMechBossData)) as RNRCrystalMechBossData[];
        if( dataObjs.Length > 0 )
            _bossData = dataObjs[0];

        BehaviorStarted += BeginAttack;
        BehaviorCompleted += EndAttack;
        BehaviorExited += EndAttack;
	}

	private void BeginAttack(RNRAIBehavior aBehavior)
	{
		Handler.Actor.SetAnimationState("Fly Up");
		if (RNRBossCamera.Instance != null)
			RNRBossCamera.Instance.ReturnToPlayer();

        _startPoint = Handler.transform.position;
		_timer = 0f;
		_attackStarted = false;
    }

	private void EndAttack(RNRAIBehavior aBehavior)
	{
        if (RNRBossCamera.Instance != null)
            RNRBossCamera.Instance.BeginFollowBoss();
		Handler.Actor.SetAnimationState("Idle");
    }

	public override bool Perform ()
	{
		if (_timer > BehaviorLength)
			return true;

		// Only Y changes, so the boss climbs and descends in place above where the attack started.
		Handler.transform.position = new Vector3(_startPoint.x, _startPoint.y + YPositionOffset.Evaluate(_timer), _startPoint.z);

		// Perform spawn of bombs
		if (!_attackStarted && _timer > MeteorSpawnDelay)
			CreateHailBombs();

		_timer += Time.deltaTime;
		return false;
	}

    private void CreateHailBombs()
    {
        // Slot 0 holds the player's section and slot 1 an optional second section. An empty slot
        // is skipped below.
        RNRCrystalMechArenaSection[] sections = new RNRCrystalMechArenaSection[2];

        // Pick player arena
        RNRCrystalMechArenaSection playerSection = _bossData.GetPlayerArena();
        sections[0] = playerSection;

        if( Shield == null || Shield.HitPoints <= 0)
        {
            RNRCrystalMechArenaSection randSection = _bossData.GetUnoccupiedSection(playerSection);
            sections[1] = randSection;
        }

        for (int sectionIter = 0; sectionIter < sections.Length; sectionIter++ )
        {
            RNRCrystalMechArenaSection arenaSection = sections[sectionIter];
            if (arenaSection == null)
                continue;

            // Create warning over section
            if (WarningPrefab != null)
            {
                GameObject warning = Instantiate(WarningPrefab, arenaSection.transform.position, Quaternion.identity) as GameObject;
                Destroy(warning, WarningDestroyDelay);
            }

            // Spawn bombs
            for (int hailIter = 0; hailIter < arenaSection.HailBombPoints.Length; hailIter++)
            {
                Transform point = arenaSection.HailBombPoints[hailIter];
                // Each meteor starts on the boss's side of its impact point at a random distance
                // and is rotated to face that way. It then travels back onto the point.
                Vector3 moveDir = (this.transform.position - point.position).normalized;
                GameObject meteorObj = Instantiate(MeteorPrefab, point.position + moveDir * UnityEngine.Random.Range(MinStartDistance, MaxStartDistance), RNRHelper.GetZRotation(moveDir)) as GameObject;
                RNRProjectile meteorProj = meteorObj.GetComponent<RNRProjectile>();
                meteorProj.SetMoveTarget(point.position);
            }
        }

        // End
        _attackStarted = true;
        Handler.Actor.SetAnimationState("Fly Down");
    }
}
