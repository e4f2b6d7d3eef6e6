/*
 * Plays the up or down sprite animation on request and records which one was played last. IsUp is
 * false until the first call.
 */
using UnityEngine;

public class RNRSpikeObject : MonoBehaviour
{

    public exSpriteAnimation animSprite;

    public string UpAnimation;

    public string DownAnimation;

    private bool _isUp;

    public bool IsUp
    {
        get
        {
            return _isUp;
        }
    }


    [RNRMessengableAttribute]
    public void LowerSpike()
    {
        animSprite.Play(DownAnimation);
        _isUp = false;
    }

    [RNRMessengableAttribute]
    public void RaiseSpike()
    {
        animSprite.Play(UpAnimation);
        _isUp = true;
    }
}
