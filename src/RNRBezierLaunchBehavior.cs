/*
 * Launches the actor along a Bezier motor and handles the landing. On start, it begins the motor,
 * sets the launch animation, plays the launch sound and offsets the sprite. Each frame, Perform
 * watches for the motor to stop, switches once to the land state with its squash, rotation reset
 * and sound, and completes when the actor has landed and the sprite animation is done. The sprite
 * offset is cleared on both completion and exit.
 */
using UnityEngine;

public class RNRBezierLaunchBehavior : RNRActivateBehavior
{
    public exSprite Sprite;
    public RNRBezierCurveMover BezierMotor;
    public string LaunchState = "Launch";
    public string LandState = "Land";
    public string LandSquashAnim = string.Empty;
    public AudioClip LaunchSound;
    public AudioClip LandSound;
    public Vector3 SpriteOffset = new Vector3(0.0f, 0.0f, -4.0f);

    protected override void Awake()
    {
        base.Awake();
        // BeginLaunch and Perform play their sounds through this component.
        _soundFX = GetComponent<RNRSoundFX>();
    }

    protected override void Start()
    {
        base.Start();
        BehaviorStarted += new EventsDelegatesAndEnums.BehaviorEventHandler(BeginLaunch);
        BehaviorCompleted += new EventsDelegatesAndEnums.BehaviorEventHandler(ResetSpriteOffset);
        BehaviorExited += new EventsDelegatesAndEnums.BehaviorEventHandler(ResetSpriteOffset);
    }

    private void BeginLaunch(RNRAIBehavior aBehavior)
    {
        BezierMotor.BeginMove();
        Handler.Actor.SetAnimationState(LaunchState);
        _soundFX.PlaySFX(LaunchSound);


        if (Sprite != null)
            Sprite.transform.localPosition = SpriteOffset;
    }

    private void ResetSpriteOffset(RNRAIBehavior aBehavior)
    {
        if (Sprite != null)
            Sprite.transform.localPosition = Vector3.zero;
    }

    public override bool Perform()
    {
        bool aIsLanded = false;
        // The state is read before it may change below. On the frame the land state is set, aState
        // is still the old state, so completion comes one frame later at the earliest.
        string aState = Handler.Actor.CurrentAnimationState.Name;

        // Motor just stopped (we landed).
        if (!BezierMotor.IsMoving && aState != LandState)
        {
            // The aState != LandState guard lets this landing block run only once per landing.
            Handler.Actor.SetAnimationState(LandState);


            if (LandSquashAnim != string.Empty)
                Handler.Actor.PlaySquashStretch(LandSquashAnim);




            // The landing resets the sprite's world rotation to identity.
            if (Sprite != null)
                Sprite.transform.rotation = Quaternion.identity;


            if (LandSound != null)
                _soundFX.PlaySFX(LandSound);
        }
        
        // The offset is reapplied every frame while the behavior runs.
        if (Sprite != null)
            Sprite.transform.localPosition = SpriteOffset;


        // Landing completes only after the land state is set and the sprite animation has
        // finished, when a Sprite is assigned.
        aIsLanded = !BezierMotor.IsMoving && aState == LandState && (Sprite == null || !Sprite.spanim.IsPlaying(string.Empty));
        return aIsLanded;
    }
}
