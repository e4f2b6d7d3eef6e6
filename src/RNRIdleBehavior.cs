/*
 * Keeps the actor idle for a fixed or random length, then reports completion. On each start it
 * picks the length, can set an animation state, and re-enables a disabled collider when the
 * handler has hit points left and its name lacks "Demon". While running, it can keep the health
 * bar hidden.
 */
using UnityEngine;

public class RNRIdleBehavior : RNRPatternBehavior
{
    public bool IsVariableLength;
    public bool IsDisableHealthBarWhileActive;

    public float StaticLength = 3;
    public float MinLength = 2;
    public float MaxLength = 4;

    public bool AutoSetAnimState = true;
    public string AnimStateName = "Idle";

    private float _length;
    private float _timer;

    protected override void Start()
    {
        base.Start();
        BehaviorStarted += SetupIdleState;
    }

    private void SetupIdleState(RNRAIBehavior aBehavior)
    {
        // The float Range includes both bounds, so with the defaults the idle lasts between 2 and
        // 4 seconds.
        _length = IsVariableLength ? UnityEngine.Random.Range(MinLength, MaxLength) : StaticLength;

        if (AutoSetAnimState)
        {
            Handler.Actor.SetAnimationState(AnimStateName);
        }
        if (Handler.collider != null && !Handler.collider.enabled && Handler.Actor.HitPoints > 0 && !Handler.name.Contains("Demon"))
        {
            Handler.collider.enabled = true;
        }
        _timer = 0;
    }

    public override bool Perform()
    {
        // The timer is zeroed both here and in SetupIdleState, so a restart always counts from 0.
        if (_timer > _length)
        {
            _timer = 0;
            return true;
        }

        // Checked on every call, so a health bar shown again by other code is hidden on the next
        // call.
        if (IsDisableHealthBarWhileActive && Handler.Actor.HealthComponent.HealthBar != null && Handler.Actor.HealthComponent.HealthBar.gameObject.activeSelf)
        {
            Handler.Actor.HealthComponent.HealthBar.gameObject.SetActive(false);
        }

        _timer += Time.deltaTime;
        return false;
    }
}
