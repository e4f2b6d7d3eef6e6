/*
 * Shows one speaker slot using two stacked sprites that cross-fade whenever the image changes.
 * Initialize makes Portrait1 visible and Portrait2 transparent and stores the fade curves;
 * LateUpdate does nothing until both curves exist. SetPortraitImage chooses which sprite becomes
 * active from their current depth. SetActivePortrait then moves the active sprite to local z -1
 * and the other to 0, so successive image changes alternate between the two sprites. The fade
 * timer restarts on each change, and the curves are sampled against unscaled time, so fades run
 * while game time is scaled.
 */
using UnityEngine;

public class RNRConversationPortrait : MonoBehaviour
{
    public exSprite Portrait1 = null;
    public exSprite Portrait2 = null;
    public string CurrentImageName = string.Empty;

    /// <summary>
    /// Seconds since the last image change, in unscaled time; used as the input to both fade
    /// curves.
    /// </summary>
    private float _fadeTimer = 0.0f;
    private AnimationCurve _fadeInCurve = null;
    private AnimationCurve _fadeOutCurve = null;
    private Renderer _activePortrait = null;
    private Renderer _inactivePortrait = null;

    public void Initialize(exAtlas aPortraitAtlas, string aStartingImage, AnimationCurve aFadeIn, AnimationCurve aFadeOut, bool aIsFlipSprite, Vector2 aSpriteOffset)
    {
        SetActivePortrait(Portrait1, Portrait2, aPortraitAtlas, aStartingImage, aIsFlipSprite, aSpriteOffset);
        Color color = Portrait1.renderer.material.GetColor("_Multiply");
        color.a = 1.0f;
        Portrait1.renderer.material.SetColor("_Multiply", color);

        RNRHelper.AddMaterialDestructor(Portrait1.gameObject);

        Color color2 = Portrait2.renderer.material.GetColor("_Multiply");
        color2.a = 0.0f;
        Portrait2.renderer.material.SetColor("_Multiply", color2);

        RNRHelper.AddMaterialDestructor(Portrait2.gameObject);

        _fadeInCurve = aFadeIn;
        _fadeOutCurve = aFadeOut;
    }

    private void LateUpdate()
    {
        if (_fadeInCurve == null || _fadeOutCurve == null)
        { // No animation curves, exit early
            return;
        }
        // Curve outputs are clamped to 0..1 so a curve that overshoots cannot produce an invalid
        // alpha.
        float fadeIn = Mathf.Clamp01(_fadeInCurve.Evaluate(_fadeTimer));
        float fadeOut = Mathf.Clamp01(_fadeOutCurve.Evaluate(_fadeTimer));

        Color inColor = _activePortrait.material.GetColor("_Multiply");
        inColor.a = fadeIn;
        Color outColor = _activePortrait.material.GetColor("_Multiply");
        outColor.a = fadeOut;

        _activePortrait.material.SetColor("_Multiply", inColor);
        _inactivePortrait.material.SetColor("_Multiply", outColor);
        _fadeTimer += GameTimer.DeltaTimeUnscaled;
    }

    public void SetPortraitImage(exAtlas aPortraitAtlas, string aImageName, bool aIsFlipSprite, Vector2 aSpriteOffset)
    {
        // Repeating the current image name does nothing, so the fade timer is not restarted for
        // it.
        if (CurrentImageName == aImageName)
        { // Leave early if we are trying to set the exact same image again.
            return;
        }
        CurrentImageName = aImageName;

        // The sprite with the larger z, which is the one SetActivePortrait last moved to 0,
        // becomes the new active one. The sprites therefore swap roles on each call.
        if (Portrait1.transform.position.z > Portrait2.transform.position.z)
        {
            SetActivePortrait(Portrait1, Portrait2, aPortraitAtlas, CurrentImageName, aIsFlipSprite, aSpriteOffset);
        }
        else
        {
            SetActivePortrait(Portrait2, Portrait1, aPortraitAtlas, CurrentImageName, aIsFlipSprite, aSpriteOffset);
        }

        // Restarting the timer replays both fade curves from their beginning for the new image.
        _fadeTimer = 0.0f;
    }

    private void SetActivePortrait(exSprite aActivePortrait, exSprite aInactivePortrait, exAtlas aPortraitAtlas, string aImageName, 
        bool aIsFlipSprite, Vector2 aSpriteOffset)
    {
        enabled = _activePortrait != null && _inactivePortrait != null;

        _activePortrait = aActivePortrait.renderer;
        _inactivePortrait = aInactivePortrait.renderer;
        // The atlas index is looked up by name; the image name must exist in the given atlas.
        aActivePortrait.SetSprite(aPortraitAtlas, aPortraitAtlas.GetIndexByName(aImageName), false);
        // The active sprite is placed at local z -1 and the inactive one at 0; SetPortraitImage
        // relies on this depth difference to choose the next active sprite.
        aActivePortrait.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        aActivePortrait.offset = aSpriteOffset;
        aActivePortrait.Commit();

        aInactivePortrait.transform.localPosition = Vector3.zero;
        aInactivePortrait.Commit();

        if (aIsFlipSprite)
        {
            // Uses the absolute value of scale.x before applying the sign, so repeated calls set
            // the facing instead of toggling it.
            aActivePortrait.scale = new Vector2(-Mathf.Abs(aActivePortrait.scale.x), aActivePortrait.scale.y);
        }
        else
        {
            aActivePortrait.scale = new Vector2(Mathf.Abs(aActivePortrait.scale.x), aActivePortrait.scale.y);
        }
    }

    /// <summary>
    /// Each call below uses Unity SendMessage to invoke the named method on the components of each
    /// portrait's GameObject.
    /// </summary>
    public void SetAlpha0()
    {
        Portrait1.SendMessage("SetAlpha", (object)0.0f);
        Portrait2.SendMessage("SetAlpha", (object)0.0f);
    }

    public void FadeSpritesIn()
    {
        Portrait1.SendMessage("FadeSpriteIn");
        Portrait2.SendMessage("FadeSpriteIn");
    }

    public void FadeSpritesOut()
    {
        Portrait1.SendMessage("FadeSpriteOut");
        Portrait2.SendMessage("FadeSpriteOut");
    }
}
