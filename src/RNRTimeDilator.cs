/*
 * Applies separate time scales to one object's sprite animations, motor and projectile, and keeps
 * a static list of live dilators. Start fills any unset references from the same GameObject and
 * hooks the health component's Killed event, so a dead object returns to normal speed and leaves
 * the list. BeginTimeDilation and EndTimeDilation set and undo the scales, and the read-only
 * properties report them, 1 when undilated.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives the attached object ability to dilate time
/// Dilation will affect animation speed, motor speed, and projectile speed
/// </summary>
public class RNRTimeDilator : MonoBehaviour 
{
    /// <summary>
    /// Shared by all instances; each adds itself in Awake and is removed when killed or destroyed.
    /// </summary>
    public static List<RNRTimeDilator> Dilators = new List<RNRTimeDilator>();

    public bool IsDilated;
    public exSpriteAnimation SpriteAnimation;
    public RNRActorMotor Motor;
    public RNRProjectile Projectile;

    public RNRBulletHellLauncher[] Launchers = new RNRBulletHellLauncher[0];

    public RNRHealthComponent HealthComponent;

    private float _animationTimeScale = 1f;
    private float _motorTimeScale = 1f;
    private float _projectileTimeScale = 1f;

    public float AnimationTimeScale
    {
        get { return _animationTimeScale; }
    }

    public float MotorTimeScale
    {
        get { return _motorTimeScale; }
    }

    public float ProjectileTimeScale
    {
        get { return _projectileTimeScale; }
    }

    void Awake()
    {
        Dilators.Add(this);
    }

    void Start()
    {
        if (SpriteAnimation == null)
            SpriteAnimation = GetComponent<exSpriteAnimation>();

        if (Motor == null)
            Motor = GetComponent<RNRActorMotor>();

        if (Projectile == null)
            Projectile = GetComponent<RNRProjectile>();

        if (HealthComponent == null)
            HealthComponent = GetComponent<RNRHealthComponent>();

        if (HealthComponent != null)
        {
            HealthComponent.Killed += EndTimeDilation;
            HealthComponent.Killed += RemoveTimeDilator;
        }
    }

    public void BeginTimeDilation(float aAnimationTimeScale, float aMotorTimeScale, float aProjectileTimeScale)
    {
        // Dead objects ignore new dilation.
        if (HealthComponent != null && !HealthComponent.IsAlive)
            return;

        _animationTimeScale = aAnimationTimeScale;
        _motorTimeScale = aMotorTimeScale;
        _projectileTimeScale = aProjectileTimeScale;

        if (SpriteAnimation != null)
        {
            // Every animation state gets the same speed, replacing whatever speed it had.
            for (int i = 0; i < SpriteAnimation.animations.Count; i++)
            {
                exSpriteAnimState animation = SpriteAnimation.GetAnimation(SpriteAnimation.animations[i].name);
                animation.speed = _animationTimeScale;
            }
        }

        if (Motor != null)
        {
            Motor.ApplySlow(_motorTimeScale);
        }

        if (Projectile != null)
        {
            Projectile.ApplySpeedMod(_projectileTimeScale);
        }

        IsDilated = true;
    }

    public void EndTimeDilation()
    {
        // Resets every clip to speed 1, along with the motor slow, the projectile modifier and the
        // stored scales, whatever values Begin used.
        if (SpriteAnimation != null)
        {
            for (int i = 0; i < SpriteAnimation.animations.Count; i++)
            {
                exSpriteAnimState animation = SpriteAnimation.GetAnimation(SpriteAnimation.animations[i].name);
                animation.speed = 1f;
            }
        }

        if (Projectile != null)
        {
            Projectile.ApplySpeedMod(1f);
        }

        if (Motor != null)
        {
            Motor.RemoveSlow();
        }

        _animationTimeScale = 1f;
        _motorTimeScale = 1f;
        _projectileTimeScale = 1f;

        IsDilated = false;
    }

    private void RemoveTimeDilator()
    {
        Dilators.Remove(this);
    }

    void OnDestroy()
    {
        // Covers objects destroyed without being killed, whose entry is still in the list.
        if (Dilators.Contains(this))
            Dilators.Remove(this);
    }
}
