using UnityEngine;

/// <summary>
/// A flash sprite laid over the health or mana bar: it shows at full alpha and fades out through
/// its RNRSpriteFader.
/// </summary>
[RequireComponent(typeof(RNRSpriteFader))]
public class RNRVitalBarFlash : MonoBehaviour
{
    private RNRSpriteFader _fader;

    private void Start()
    {
        _fader = GetComponent<RNRSpriteFader>();
        _fader.SetAlpha(0.0f);
    }

    public void FlashHPBar(RNRDamageInfo aDamageInfo)
    {
        Flash();
    }

    public void FlashManaBar()
    {
        Flash();
    }

    /// <summary>
    /// A flash during one still fading restarts it from full alpha.
    /// </summary>
    private void Flash()
    {
        _fader.SetAlpha(1.0f);
        _fader.FadeSpriteOut();
    }
}
