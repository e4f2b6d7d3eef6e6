using UnityEngine;

/// <summary>
/// Handles the movement of the phoenix when it rises off a perch and is flying until it hits a desired distance, 
/// or if it is landing back on a perch.
/// </summary>
public class RNRPhoenixRiseBehavior : RNRActivateBehavior 
{	
	//Settings
    /// <summary>
    /// Whether the phoenix is ready to swoop or not
    /// </summary>
    public bool IsSwoopReady;
    /// <summary>
    /// How far the phoenix will rise from its perch
    /// </summary>
    public float RiseDistance = 100f;
    /// <summary>
    /// How fast the phoenix flies up and down
    /// </summary>
    public float Speed = 5f;
    /// <summary>
    /// How close the phoenix gets to its destination to say it has reached it
    /// </summary>
    public float ReachedDistance = 5f;
    /// <summary>
    /// Whether the phoenix is rising or falling
    /// </summary>
    public bool IsRising = true;
    /// <summary>
    /// The phoenix that this behavior uses
    /// </summary>
    public RNRPhoenix Phoenix;
	
	//Methods
    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginRiseBehavior;
    }
    private void BeginRiseBehavior(RNRAIBehavior aBehavior)
    {
        //If the actor is idle when the flight begins, then start the rising
        string animState = Handler.Actor.CurrentAnimationState.Name;

        // The liftoff animation starts only from Idle, so a phoenix that is already flying keeps
        // its current animation.
        if (animState == "Idle")
        {
            Handler.Actor.SetAnimationState("Liftoff");
        }
    }
    public override bool Perform()
    {
        string animState = Handler.Actor.CurrentAnimationState.Name;

        // Rising aims RiseDistance straight above the perch point; falling aims at the perch point
        // itself.
        Vector3 point = IsRising ? Phoenix.Perch.PerchPoint.position + Vector3.up * RiseDistance : Phoenix.Perch.PerchPoint.position;
        float distance = Vector2.Distance(Handler.transform.position, point);

        //Exits when the phoenix lands on the perch
        if (!IsRising && animState == "Idle")
        {
            return true;
        }

        //If the phoenix has reached its destination, it is either the top of the rise and is ready to swoop,
        //or is back on the perch and will begin rising again
        if (distance < ReachedDistance)
        {
            if (IsRising)
            {
                IsSwoopReady = true;
            }
            else
            {
                // On reaching the perch while falling, liftoff starts again and swooping is
                // disabled until the top is reached.
                Handler.Actor.SetAnimationState("Liftoff");
                IsSwoopReady = false;
            }
        }
        else
        {
            IsSwoopReady = false;
        }

        // Movement happens only during Flap. The lerp moves a fraction Time.deltaTime * Speed of
        // the remaining gap each frame, so the phoenix slows as it nears the target and relies on
        // ReachedDistance to register arrival.
        if (animState == "Flap")
        {
            Handler.transform.position = Vector3.Lerp(Handler.transform.position, point, Time.deltaTime * Speed);
        }

        return false;
    }
}
