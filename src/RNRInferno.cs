/*
 * Drives the inferno's fade-in, loop and fade-out animations and keeps its sprite in front of the
 * game camera. Once the released hold time has elapsed, it ends the loop.
 */
using UnityEngine;

/// <summary>
/// A fire effect that fades in and loops next to an enemy.  Releasing the inferno extends its hold time,
/// up to a maximum.  When the hold time runs out the inferno fades out and expires.
/// </summary>
public class RNRInferno : MonoBehaviour
{
    public exSprite Sprite;

    public int Damage = 5;
    public string FadeInAnim = string.Empty;
    public string LoopAnim = string.Empty;
    public string FadeOutAnim = string.Empty;

    public float MaxExtendLength = 10f;

    public float DamageInterval = 0.5f;

    private float _lifeTimer;
    private float _extendLength;
    private RNRSpriteFader _fader;

    private bool _isExtended;

    void Start()
    {
        _fader = GetComponentInChildren<RNRSpriteFader>();

        //start fade in
        Sprite.spanim.Play(FadeInAnim);

        _fader.SetAlpha(0);
        _fader.FadeSpriteIn();
    }

    void Update()
    {
        UpdateLifeTime();
    }

    void UpdateLifeTime()
    {
        // The timer only advances while the inferno is released. It is compared before this
        // frame's time is added, so the loop ends on the first frame after the timer passes
        // _extendLength.
        if (_isExtended)
        {
            if (_lifeTimer > _extendLength)
            {
                _lifeTimer = 0;

                EndLoop();
            }
            _lifeTimer += Time.deltaTime;
        }
        if (Sprite != null)
        {
            // The sprite is placed on the inferno's x and y, one unit beyond the camera's z. If
            // the sprite is gone, the whole object is destroyed.
            Sprite.transform.position = new Vector3(transform.position.x, transform.position.y, GlobalData.GameCamera.transform.position.z + 1);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ReleaseInferno(float aExtendLength)
    {
        // Releases add up until they reach MaxExtendLength. With the default of 10, releasing 4
        // three times gives 4, then 8, then 12 clamped to 10.
        _extendLength += aExtendLength;
        _extendLength = Mathf.Min(_extendLength, MaxExtendLength);
        _isExtended = true;
    }

    public void SuspendInferno()
    {
        _isExtended = false;
        _lifeTimer = 0;
    }

    public void PlayLoopAnim()
    {
        Sprite.spanim.Play(LoopAnim);
    }

    public void BeginLoopAnim()
    {
        Sprite.spanim.Play(LoopAnim);
        // Unlike PlayLoopAnim, this also enables the collider, which EndLoop disables again.
        collider.enabled = true;
    }

    public void EndLoop()
    {
        _isExtended = false;

        collider.enabled = false;

        Sprite.spanim.Play(FadeOutAnim);
        _fader.FadeSpriteOut();
    }

    public void DestroyInferno()
    {
        Destroy(gameObject);
    }

}
