/*
 * Slides one message, an icon with a text label, across the top of the screen and destroys itself
 * when done. Display resets the timer and places the message. Update moves it on x by SlideCurve's
 * value: with the default curve it comes in from 100 units left over one second, holds until three
 * seconds and leaves to 100 units right by four.
 */
using UnityEngine;

/// <summary>
/// Added to top center of screen as player experiences things
/// </summary>
public class RNRUIMessage : MonoBehaviour
{
    public exSprite Icon                    = null;
    public exSpriteFont Label               = null;
    public RNRSpriteEffects SpriteEffects   = null;

    public AnimationCurve SlideCurve        = new AnimationCurve(new Keyframe(0, -100f), new Keyframe(1f, 0f), new Keyframe(3f, 0f), new Keyframe(4f, 100f));

    private float _timer                    = 0f;
    private Vector3 _start                  = Vector3.zero;

    /// <summary>
    /// Displays the message
    /// </summary>
    /// <param name="aIcon"></param>
    /// <param name="aText"></param>
    public void Display(exAtlas aAtlas, string aIcon, string aText, Vector3 aPosition)
    {
        _timer = 0f;
        Icon.SetSprite(aAtlas, aAtlas.GetIndexByName(aIcon));
        Label.text = aText;
        SpriteEffects.FlashHit();
        _start = aPosition;
        transform.position = _start + new Vector3(SlideCurve.Evaluate(_timer), 0, 0);
    }

    private void Update()
    {
        // AnimationCurve.length counts keys, four for the default curve, so the message is
        // destroyed just after four seconds.
        if (_timer > SlideCurve.length)
        {
            Destroy(gameObject);
        }
        else
        {
            transform.position = _start + new Vector3(SlideCurve.Evaluate(_timer), 0, 0);
            _timer += Time.deltaTime;
        }
    }
}
