/*
 * Runs a timed bullet-pattern attack from a rotating set of launchers. On start, it optionally
 * faces the player and moves every launcher to that direction's offset, then starts the next
 * launcher in turn after LaunchStartDelay. Perform counts time, scaled by the player's hourglass
 * when it is active, until the launcher's length has passed. It then either completes or hands off
 * to the teleport behavior. Exiting early stops all launchers.
 */
using UnityEngine;

public class RNRBulletHellAttackBehavior : RNRDistanceActivateBehavior
{
    public string AnimationState = string.Empty;
    public RNRBulletHellLauncher[] Launchers = new RNRBulletHellLauncher[0];
    public RNRTeleportBehavior Teleporter = null;
    public float DeactivateDistance = 10.0f;
    public float LaunchStartDelay = 0.25f;

    public Vector3 NorthOffset = Vector3.zero;
    public Vector3 EastOffset = Vector3.zero;
    public Vector3 SouthOffset = Vector3.zero;
    public Vector3 WestOffset = Vector3.zero;

    public bool IsFacePlayer = false;

    private float _behaviorLength = 0.0f;
    private float _timer = 0.0f;
    /// <summary>
    /// Advanced on each start, so successive attacks cycle through Launchers.
    /// </summary>
    private int _launcherIndex = 0;
    private RNRBulletHellLauncher _currentLauncher = null;

    protected override void Start()
    {
        base.Start();
        BehaviorStarted += new EventsDelegatesAndEnums.BehaviorEventHandler(BeginAttack);
        BehaviorExited += new EventsDelegatesAndEnums.BehaviorEventHandler(InterruptAttack);
    }

    private void BeginAttack(RNRAIBehavior aBehavior)
    {
        // Make the attacker face the player and make the corresponding adjustments to
        // hook up the right launcher. 
        if (IsFacePlayer)
        {
            Handler.Actor.ForceSetFacingDirection(GlobalData.Player.VisualCenter.position - transform.position);

            Vector3 aLauncherOffset = GetLauncherOffset();

            // Every launcher is moved, not only the one about to fire.
            for (int i = 0; i < Launchers.Length; i++)
                Launchers[i].transform.localPosition = aLauncherOffset;
        }

        Handler.Actor.SetAnimationState(AnimationState);

        // Launchers needs at least one entry here, since the array is indexed and the next line
        // takes the index modulo Length.
        _currentLauncher = Launchers[_launcherIndex];
        _currentLauncher.BeginWithDelay(LaunchStartDelay);

        // For example, a launcher Length of 3 with the 0.25 s delay gives 3 + 0.25 + 0.1 = 3.35 s.
        _behaviorLength = _currentLauncher.Length + LaunchStartDelay + 0.1f;
        // With three launchers, the index goes 0, 1, 2, 0.
        _launcherIndex = ++_launcherIndex % Launchers.Length;
        _timer = 0.0f;
    }

    private Vector3 GetLauncherOffset()
    {
        switch (Handler.Actor.CardinalFacingDirection)
        {
            case EventsDelegatesAndEnums.CardinalDirection.East:
                return EastOffset;
            case EventsDelegatesAndEnums.CardinalDirection.North:
                return NorthOffset;
            case EventsDelegatesAndEnums.CardinalDirection.West:
                return WestOffset;
            case EventsDelegatesAndEnums.CardinalDirection.South:
                return SouthOffset;
            default:
                return Vector3.zero;
        }
    }

    private void InterruptAttack(RNRAIBehavior aBehavior)
    {
        // Stops the coroutines and ends the launch on every launcher, whichever one was active.
        for (int i = 0; i < Launchers.Length; i++)
        {
            Launchers[i].StopAllCoroutines();
            Launchers[i].EndLaunch();
        }
    }

    public override bool Perform()
    {
        if (_timer > _behaviorLength)
        {
            // With a Teleporter set, this behavior never reports completion. It keeps asking the
            // handler for the teleport behavior each frame once time is up.
            if (Teleporter == null)
                return true;
            else
            {
                Handler.ActivateBehavior<RNRTeleportBehavior>();
                return false;
            }
        }

        // An active hourglass scales the timer. For example, a scale of 0.5 stretches a 3.35 s
        // attack to 6.7 s of real time.
        float aTimeScale = (GlobalData.Player != null && GlobalData.Player.Hourglass.IsActive) ? GlobalData.Player.Hourglass.ProjectileTimeScale : 1.0f;

        // This will NOT work if we use the hourglass effect to slow down the parent.
        // The time scale must be set to the projectile which fires it!
        _timer += Time.deltaTime * aTimeScale;
        return false;
    }

    public override void DistanceActivate()
    {
        Handler.ActivateBehavior<RNRBulletHellAttackBehavior>();
    }

    public override void DebugDraw()
    {
        base.DebugDraw();

        // Draws the activation radius in blue and DeactivateDistance in red.
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, ActivateDistance);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, DeactivateDistance);
    }
}
