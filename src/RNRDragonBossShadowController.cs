/*
 * Positions, scales and fades the dragon boss's ground shadow according to which AI behavior is
 * running. Start caches the shadow's local offset and scale and hooks three behavior events: a
 * launch start shows the shadow fully and pins its world position, a completed slam puts it back
 * under the boss, and a breath start fades it out. During a launch, or while rising in a slam that
 * is not a jump from a tower, Update keeps the shadow at the pinned spot and shrinks and fades it
 * as the boss climbs. During the slam it sits at the impact point and grows back as the boss
 * falls.
 */
using UnityEngine;

public class RNRDragonBossShadowController : MonoBehaviour
{

    public GameObject Shadow;
    public RNRAIBehaviorHandler AIHandler;
    public RNRDragonKnightLaunchBehavior LaunchBehavior;
    public RNRDragonKnightSlamBehavior SlamBehavior;
    public RNRDragonKnightBreathBehavior BreathBehavior;

    private Transform _shadowTransform;
    private RNRSpriteFader _shadowFader;

    public float YMax
    {
        // Height where the shadow vanishes: a slam top at 12 with the default offset of 0.5 gives
        // 11.5.
        get { return SlamBehavior.SlamTop.position.y - ShadowDissipateOffset; }
    }

    public float ShadowDissipateOffset = 0.5f;
    public float MinShadowScale = 0.1f;
    public float MaxShadowScale = 1.0f;
    public float ShadowZOffset = 0.2f;

    private Vector3 _shadowOffset = Vector3.zero;
    private Vector3 _shadowStartPos = Vector3.zero;
    private Vector3 _baseScale = Vector3.zero;

    // Use this for initialization
    private void Start()
    {
        _shadowTransform = Shadow.transform;
        _shadowOffset = _shadowTransform.localPosition;
        _baseScale = _shadowTransform.localScale;

        _shadowFader = Shadow.GetComponent<RNRSpriteFader>();

        LaunchBehavior.BehaviorStarted += LaunchBehavior_BehaviorStarted;
        SlamBehavior.BehaviorCompleted += SlamBehavior_BehaviorCompleted;
        BreathBehavior.BehaviorStarted += FadeOutShadow;
    }

    private void LaunchBehavior_BehaviorStarted(RNRAIBehavior aBehavior)
    {
        _shadowFader.SetAlpha(1.0f);

        _shadowStartPos = _shadowTransform.position;
    }

    private void SlamBehavior_BehaviorCompleted(RNRAIBehavior aBehavior)
    {
        _shadowTransform.localPosition = _shadowOffset;
    }

    private void FadeOutShadow(RNRAIBehavior aBehavior)
    {
        _shadowFader.FadeSpriteOut();
    }

    // Update is called once per frame
    private void Update()
    {
        // An inactive shadow is left alone.
        if (!Shadow.activeSelf)
        {
            return;
        }

        Vector3 shadowPos = _shadowTransform.position;

        if (AIHandler.CurrentBehavior == LaunchBehavior ||
            (AIHandler.CurrentBehavior == SlamBehavior && SlamBehavior.IsRising && !SlamBehavior.IsJumpFromTower))
        {
            // This value is not clamped. With LaunchStart.y at 0, YMax at 10 and the boss at 4,
            // progress is 0.6 and the scale is base × (0.1 + 0.9 × 0.6) = 0.64 × base.
            float progress = 1.0f - (transform.position.y - LaunchBehavior.LaunchStart.y) / (YMax - LaunchBehavior.LaunchStart.y);

            _shadowFader.SetAlpha(progress);
            _shadowTransform.localScale = _baseScale * (MinShadowScale + (MaxShadowScale - MinShadowScale) * progress);

            shadowPos = _shadowStartPos;
        }
        else if (AIHandler.CurrentBehavior == SlamBehavior && SlamBehavior.IsSlamming)
        {

            float progress = 1.0f - (transform.position.y - SlamBehavior.SlamEnd.y) / (YMax - SlamBehavior.SlamEnd.y);

            // Above YMax, progress is negative, so the last alpha and scale stay until the boss
            // drops below that height.
            if (progress > 0.0f)
            {
                _shadowFader.SetAlpha(progress);
                _shadowTransform.localScale = _baseScale * (MinShadowScale + (MaxShadowScale - MinShadowScale) * progress);
            }            

            shadowPos = SlamBehavior.SlamEnd + _shadowOffset;
        }

        // In every branch, depth follows the boss plus ShadowZOffset.
        shadowPos.z = transform.position.z + ShadowZOffset;

        _shadowTransform.position = shadowPos;
    }

}
