/*
 * Runs a companion that follows the player, fires at enemies in range and lives on the player's
 * mana. Damage never lowers its own health. Instead, SpendPlayerMana refills its hit points and
 * charges the damage to the player's mana. The same check runs whenever the player spends mana, so
 * the minion dies once mana reaches zero. Each LateUpdate it keeps an animation playing, tries an
 * attack, steers toward a distance band around the player and moves onto the player's layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRMinion : MonoBehaviour
{
    public exSprite Sprite;

    public RNRBulletHellLauncher AttackLauncher;
    public RNRBulletHellLauncher AttackLauncherUpgraded;
    public GameObject TeleportParticle;

    public float SpeedNormal = 5;
    public float SpeedCatchUp = 15;
    public float CatchUpDistance = 5;

    public float MinDistanceToPlayer = 1;
    public float MaxDistanceToPlayer = 1.5f;

    public float MoveTowardVariance = 30;
    public float MoveAwayVariance = 90;

    public string FlyAnim = string.Empty;
    public string ShootAnim = string.Empty;

    public float MinAttackInterval = 1.5f;
    public float AttackDistance = 3.5f;

    private Transform _transform;

    private RNRHealthComponent _health;
    private RNRActorMotor _motor;
    private RNRLayerElement _layerElement;

    private List<RNRActor> _potentialTargets = new List<RNRActor>();

    private float _lastAttackTime = -10000;

    void Start()
    {
        _transform = transform;

        // Starting the clock here replaces the -10000 initial value, so the first shot waits a
        // full MinAttackInterval after spawning.
        _lastAttackTime = Time.time;

        _health = GetComponent<RNRHealthComponent>();

        _motor = GetComponent<RNRActorMotor>();
        _layerElement = GetComponent<RNRLayerElement>();

        _health.DamageTaken += SpendPlayerMana;
        GlobalData.Player.ManaSpent += UpdateLifeState;
    }

    private void UpdateLifeState()
    {
        // Passing null skips the mana charge and runs only the depletion check.
        SpendPlayerMana(null);
    }

    private void SpendPlayerMana(RNRDamageInfo aDamageInfo)
    {
        //always keep the minion at max hp.  Life depletes by damaging the minion
        _health.HitPoints = _health.MaxHP;

        // The charge is computed against the player's health component, not the minion's.
        if (aDamageInfo != null)
            GlobalData.Player.SpendMana(aDamageInfo.GetDamageAmount(GlobalData.Player.HealthComponent));

        //go away when the player's mana runs out
        if (GlobalData.Player.Mana <= 0)
        {
            // Both handlers are removed before the kill, so neither event reaches this minion
            // afterward. The component is also disabled and Player.Minion is cleared.
            _health.DamageTaken -= SpendPlayerMana;
            GlobalData.Player.ManaSpent -= UpdateLifeState;

            _health.KillObject();
            enabled = false;

            if (AttackLauncher.IsFiring)
                AttackLauncher.EndLaunch();
            if (AttackLauncherUpgraded.IsFiring)
                AttackLauncherUpgraded.EndLaunch();

            Sprite.spanim.Pause();

            GlobalData.Player.Minion = null;
        }
    }

    void LateUpdate()
    {
        // When the sprite is not playing, the fly animation is restarted and this frame does no
        // attack or movement.
        if (!Sprite.spanim.IsPlaying(string.Empty))
            Sprite.spanim.Play(FlyAnim);
        else
        {
            AttackNearestEnemy();

            MoveTowardPlayer();
        }

        if (_layerElement.Layer != GlobalData.Player.CurrentLayer)
        {
            RNRLayerManager.RemoveElementFromLayer(_layerElement);
            RNRLayerManager.AddToManager(_layerElement, GlobalData.Player.CurrentLayer);
        }
    }

    private void AttackNearestEnemy()
    {
        // Targets are all non-player actors that are alive, targetable, active and within
        // AttackDistance. One is picked at random, not by distance.
        if (Time.time - _lastAttackTime > MinAttackInterval && RNRGameManager.IsAllowInput)
        {
            _potentialTargets.Clear();

            for (int i = 0; i < RNRActor.Actors.Count; ++i)
            {
                RNRActor actor = RNRActor.Actors[i];
                if ((actor.tag != "Player")
                    && actor.IsAlive
                    && actor.IsTargetable
                    && actor.gameObject.activeSelf
                    && Vector2.Distance(actor.VisualCenter.position, _transform.position) <= AttackDistance)
                {
                    _potentialTargets.Add(actor);
                }
            }

            if (_potentialTargets.Count > 0)
            {
                RNRActor target = _potentialTargets[Random.Range(0, _potentialTargets.Count)];
                Vector3 targetDir = target.VisualCenter.position - _transform.position;

                // When the player has the tattoo, the upgraded launcher fires instead of the
                // normal one.
                if (GlobalData.Player != null && GlobalData.Player.HasTattoo)
                {
                    AttackLauncherUpgraded.transform.rotation = RNRHelper.GetZRotation(targetDir);
                    AttackLauncherUpgraded.BeginLaunch();
                }
                else
                {
                    AttackLauncher.transform.rotation = RNRHelper.GetZRotation(targetDir);
                    AttackLauncher.BeginLaunch();
                }

                Sprite.spanim.Play(ShootAnim);

                _lastAttackTime = Time.time;

                _motor.Reset();
            }
        }
    }

    private void MoveTowardPlayer()
    {
        Vector3 forwardToPlayer = GlobalData.Player.VisualCenter.position - _transform.position;
        float distFromPlayer = forwardToPlayer.magnitude;

        // Example with defaults: at 7 units from the player, 7 is not below CatchUpDistance of 5,
        // so the speed is SpeedCatchUp, 15.
        float speed = distFromPlayer < CatchUpDistance ? SpeedNormal : SpeedCatchUp;
        _motor.Speed = speed;

        // Between MinDistanceToPlayer and MaxDistanceToPlayer (1 and 1.5 by default) no move is
        // issued. Closer than 1, the minion backs away using the wider variance of 90.
        if (distFromPlayer > MaxDistanceToPlayer)
            _motor.Move(GetFuzzyDirection(forwardToPlayer, MoveTowardVariance));
        else if (distFromPlayer < MinDistanceToPlayer)
            _motor.Move(GetFuzzyDirection(-forwardToPlayer, MoveAwayVariance));
    }

    public Vector3 GetFuzzyDirection(Vector3 aForward, float aVariance)
    {
        float forwardAngle = UnityHelper.Vector2ToAngle(aForward);

        // The variance is the full width of the range, so it is halved. A forward angle of 90 with
        // a variance of 30 gives a random angle from 75 to 105.
        aVariance = aVariance / 2;
        forwardAngle = UnityEngine.Random.Range(forwardAngle - aVariance, forwardAngle + aVariance);

        return UnityHelper.AngleToXYVector(forwardAngle);
    }
}
