/*
 * Plays the named in, out and loop sprite animations, or pauses the animation, on the sibling
 * exSpriteAnimation when messaged.
 */
using UnityEngine;

public class RNR_SpriteMessangerReciever : MonoBehaviour
{

    private exSpriteAnimation currentSpriteAnim;
    public string inAnimationName;
    public string outAnimationName;
    public string loopAnimationName;

    // Use this for initialization
    void Start()
    {

        currentSpriteAnim = GetComponent<exSpriteAnimation>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    [RNRMessengableAttribute]
    public void Play_In_Anim()
    {

        // Repeated in-messages do not restart the in animation while it is playing. The out and
        // loop calls have no such check and always restart their clip.
        if(currentSpriteAnim.IsPlaying(inAnimationName))
        {
            return;
        }
        currentSpriteAnim.Play(inAnimationName);
    }

    [RNRMessengableAttribute]
    public void Pause_Anim()
    {

        currentSpriteAnim.Pause();
    }

    [RNRMessengableAttribute]
    public void Play_Out_Anim()
    {
        currentSpriteAnim.Play(outAnimationName);
    }

    [RNRMessengableAttribute]
    public void Play_Loop_Anim()
    {
        currentSpriteAnim.Play(loopAnimationName);
    }
}
