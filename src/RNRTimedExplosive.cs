/*
 * Counts down to a linked RNRExplosive, flashing and squashing the sprite ever faster as the fuse
 * burns. If IsBeginActive is false it stays idle until enabled. Once ExplosionTriggered fires from
 * any source, DisableTimer disables the explosive and the object is pinned where it blew up.
 */
using UnityEngine;

public class RNRTimedExplosive : MonoBehaviour {

    public exSprite Sprite;

    public float ExplosionTime = 3;
    public float FlashInterval = 3;

    public bool IsBeginActive = true;

    public bool IsForceSquashAnim;

    private RNRSpriteEffects _spriteEffects;
    private RNRSquashStretchAnimator _squashStretch;

    private RNRExplosive _explosive;

    public float BladeKnockBackForce = 10f;

    private float _flashInterval;
    public string FlashSquashAnim = string.Empty;

    private float _explosionTimer;

    private Vector3 _explodePosition = Vector3.zero;

    private bool _isWaitingToDie;

    // Use this for initialization
    protected void Start () 
    {
        _explosionTimer = 0;
        _explosive = GetComponent(typeof(RNRExplosive)) as RNRExplosive;
        _spriteEffects = GetComponent(typeof(RNRSpriteEffects)) as RNRSpriteEffects;
        _squashStretch = GetComponent(typeof(RNRSquashStretchAnimator)) as RNRSquashStretchAnimator;

        _flashInterval = 0;

        // A disabled component gets no Update, so the fuse waits until BeginExplosionTimer enables
        // it.
        if (!IsBeginActive)
            this.enabled = false;

        _explosive.ExplosionTriggered += DisableTimer;
	}

    void DisableTimer()
    {
        _explosionTimer = 0;
        _isWaitingToDie = true;
        _explosive.enabled = false;
        _explodePosition = transform.position;
    }
	
	// Update is called once per frame
	protected void Update () 
    {
        if (_isWaitingToDie)
        {
            transform.position = _explodePosition;
            return;
        }

        if (_explosionTimer > ExplosionTime)
        {
            // TriggerExplosion raises ExplosionTriggered, which runs DisableTimer, so later frames
            // take the pinned branch above.
            _explosive.TriggerExplosion();

            if (rigidbody != null)
                Destroy(rigidbody);

            if (_spriteEffects != null)
                _spriteEffects.ResetDefaultColors();
            return;
        }
        else if (_explosionTimer > _flashInterval && ExplosionTime - _flashInterval > .10f)
        {
            if (_spriteEffects != null)
            {
                _spriteEffects.FlashHit();
            }

            if (_squashStretch != null)
            {
                _squashStretch.PlaySquashStretch(FlashSquashAnim, IsForceSquashAnim);
            }

            // Each gap is the remaining time divided by FlashInterval. With both at 3, flashes
            // come near 0, 1.01, 1.67, 2.12 and 2.41 seconds, closing in until the next one would
            // fall within 0.1 seconds of the explosion.
            _flashInterval = _explosionTimer + ((ExplosionTime - _explosionTimer) / FlashInterval);
        }
        _explosionTimer += Time.deltaTime;
	}

    [RNRMessengable]
    public void BeginExplosionTimer()
    {
        this.enabled = true;
    }
}
