using UnityEngine;

/// <summary>
/// One of the Ruin boss's floating claws. The boss's behaviours steer it with SetMoveTarget and
/// order its attacks: a swipe where it is, a smash that flies to a point and slams down, a cast
/// and a spin. DamageCollider is on only while an attack or spin can hurt.
/// </summary>
public class RNRRuinClaw : MonoBehaviour
{
    public exSprite Sprite;
    public Collider DamageCollider;

    public float MoveSpeed = 10.0f;
    public float SmashMoveSpeed = 20.0f;
    public float SmashDelay = 0.3f;
    public float SmashLength = 0.5f;
    public float SwipeLength = 0.5f;
    public float ReachedDistance = 0.05f;

    public string IdleAnim = "Idle";
    public string SwipeAnim = "Swipe";
    public string SmashAnim = "Smash";
    public string CastAnim = "Cast";
    public string SpinInAnim = "Spin In";
    public string SpinOutAnim = "Spin Out";

    private Vector3 _moveTarget;
    private Vector3 _smashTarget;
    private bool _isSwiping;
    private bool _isSmashing;
    private bool _isSlamming;
    private float _attackTimer;
    private string _playOnceAnim = string.Empty;

    public bool IsSwiping { get { return _isSwiping; } }
    public bool IsSmashing { get { return _isSmashing; } }

    private void Start()
    {
        _moveTarget = transform.position;
        SetDamaging(false);
    }

    private void Update()
    {
        // A one-shot animation (swipe, smash, cast, spin out) hands back to idle when it ends.
        if (_playOnceAnim != string.Empty && !Sprite.spanim.IsPlaying(_playOnceAnim))
        {
            _playOnceAnim = string.Empty;
            Sprite.spanim.Play(IdleAnim);
        }

        if (_isSwiping)
        {
            _attackTimer += Time.deltaTime;
            if (_attackTimer > SwipeLength)
            {
                EndAttack();
            }
        }
        else if (_isSmashing)
        {
            UpdateSmash();
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, _moveTarget, MoveSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// The smash first flies over the target, then slams after SmashDelay and hurts for
    /// SmashLength.
    /// </summary>
    private void UpdateSmash()
    {
        if (!_isSlamming)
        {
            transform.position = Vector3.MoveTowards(transform.position, _smashTarget, SmashMoveSpeed * Time.deltaTime);
            if (Vector2.Distance(transform.position, _smashTarget) < ReachedDistance)
            {
                _isSlamming = true;
                _attackTimer = 0.0f;
                PlayOnce(SmashAnim);
            }
            return;
        }

        _attackTimer += Time.deltaTime;
        if (_attackTimer > SmashDelay + SmashLength)
        {
            EndAttack();
        }
        else if (_attackTimer > SmashDelay)
        {
            SetDamaging(true);
        }
    }

    public void SetMoveTarget(Vector3 aTarget)
    {
        _moveTarget = new Vector3(aTarget.x, aTarget.y, transform.position.z);
    }

    /// <summary>
    /// The claw also turns to point along aFacing.
    /// </summary>
    public void SetMoveTarget(Vector3 aTarget, Vector3 aFacing)
    {
        SetMoveTarget(aTarget);
        transform.rotation = RNRHelper.GetZRotation(aFacing);
    }

    public void Swipe()
    {
        if (_isSwiping || _isSmashing)
        {
            return;
        }

        _isSwiping = true;
        _attackTimer = 0.0f;
        PlayOnce(SwipeAnim);
        SetDamaging(true);
    }

    public void Smash(Vector3 aTarget)
    {
        if (_isSwiping || _isSmashing)
        {
            return;
        }

        _isSmashing = true;
        _isSlamming = false;
        _smashTarget = new Vector3(aTarget.x, aTarget.y, transform.position.z);
    }

    public void CancelSmash()
    {
        if (_isSmashing)
        {
            EndAttack();
        }
    }

    public void Cast()
    {
        PlayOnce(CastAnim);
    }

    public void SpinIn()
    {
        _playOnceAnim = string.Empty;
        Sprite.spanim.Play(SpinInAnim);
        SetDamaging(true);
    }

    public void SpinOut()
    {
        PlayOnce(SpinOutAnim);
        SetDamaging(false);
    }

    /// <summary>
    /// On the boss's death the claw stops, stops hurting and disappears.
    /// </summary>
    public void KillClaw()
    {
        _isSwiping = false;
        _isSmashing = false;
        SetDamaging(false);
        Sprite.enabled = false;
        enabled = false;
    }

    private void EndAttack()
    {
        _isSwiping = false;
        _isSmashing = false;
        _isSlamming = false;
        SetDamaging(false);
        // The claw rests where the attack ended until it is steered again.
        _moveTarget = transform.position;
    }

    private void PlayOnce(string aAnim)
    {
        _playOnceAnim = aAnim;
        Sprite.spanim.Play(aAnim);
    }

    private void SetDamaging(bool aIsDamaging)
    {
        if (DamageCollider != null)
        {
            DamageCollider.enabled = aIsDamaging;
        }
    }
}
