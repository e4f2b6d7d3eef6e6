/*
 * Runs the wing attack. After AttackDelay, every live spawner fires one projectile that follows
 * the player's visual center. Wings whose spawner is null play NoShotParticle at the matching
 * entry of WingOrigins instead, so both arrays are paired by index. The behavior completes after
 * BehaviorLength seconds.
 */
using UnityEngine;

public class RNRCrystalMechWingAttack : RNRActivateBehavior
{
    public string AnimState = string.Empty;
    public float BehaviorLength = 4f;
    public GameObject BulletPrefab;
    public float AttackDelay = 1.5f;
    public RNRBulletSpawner[] Spawners = new RNRBulletSpawner[0];
    public Transform[] WingOrigins = new Transform[0];
    public GameObject NoShotParticle;

    private float _timer;
    private bool _attackStarted;
    
    /// <summary>
    /// True when at least one spawner remains. The follow behavior offers this attack only then.
    /// </summary>
    public bool CanPerformAttack
    {
        get
        {
            int attackCount = 0;
            for (int i = 0; i < Spawners.Length; i++)
            {
                if (Spawners[i] != null)
                    ++attackCount;
            }

            return attackCount > 0;
        }
    }

	protected override void Start ()
	{
		base.Start();
        BehaviorStarted += BeginAttack;
    }

	private void BeginAttack(RNRAIBehavior aBehavior)
	{
		if (AnimState != string.Empty)
			Handler.Actor.SetAnimationState(AnimState);
		_timer = 0f;
		_attackStarted = false;
    }

	public override bool Perform ()
	{
		if (_timer > BehaviorLength)
			return true;

		// Perform shooting delay
		if (!_attackStarted && _timer > AttackDelay)
		{
            for (int wingIndex = 0; wingIndex < Spawners.Length; wingIndex++)
            {
                RNRBulletSpawner spawner = Spawners[wingIndex];
                Transform wingOrigin = WingOrigins[wingIndex];
                if (spawner != null)
                {
                    GameObject tendril = Instantiate(BulletPrefab, spawner.transform.position, spawner.transform.rotation) as GameObject;
                    tendril.GetComponent<RNRProjectile>().FollowTarget = GlobalData.Player.VisualCenter;
                    spawner.PlaySpawnAnim();
                }
                else if (NoShotParticle != null)
                {
                    Instantiate(NoShotParticle, wingOrigin.position, wingOrigin.rotation);
                }
            }
            _attackStarted = true;
		}
		_timer += Time.deltaTime;
		return false;
	}
}
