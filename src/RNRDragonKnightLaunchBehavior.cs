/*
 * Lifts the dragon knight straight up to the height of the scene's FlightTop point and then hands
 * control to an air attack. BeginLaunch takes the boss out of the layer manager, shifts it along
 * -z by FlightForwardOffset, records the start and end points and spawns the optional particle.
 * Perform moves toward the end point and, on arrival, activates a random air attack, disables the
 * collider and makes the boss untargetable. Perform never returns true, so the behavior ends
 * through that handoff.
 */
using UnityEngine;

public class RNRDragonKnightLaunchBehavior : RNRPatternBehavior 
{
    public Transform FlightPoint;
    public float LaunchSpeed = 1000f;
    public float FlightForwardOffset = 5f;
    public exSprite Knight;
    public int FlyLoopCount = 2;
    public GameObject LaunchParticle;
    public Vector3 LaunchParticleOffset = Vector3.zero;

    private Vector3 _launchStart = Vector3.zero;
    public Vector3 LaunchStart { get { return _launchStart; } }

    private Vector3 _launchEnd = Vector3.zero;
    public Vector3 LaunchEnd { get { return _launchEnd; } }

    public float ReachedDistance = 5f;

    private RNRLayerElement _layerElement;

    // Use this for initialization
    protected override void Start() 
    {
        base.Start();

        _layerElement = Handler.GetComponent<RNRLayerElement>();

        RNRDragonBossData bossData = (RNRDragonBossData)FindObjectOfType(typeof(RNRDragonBossData));
        FlightPoint = bossData.FlightTop;

        BehaviorStarted += BeginLaunch;
	}

    void BeginLaunch(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetAnimationState("Launch");
        Handler.Actor.SetSpeed(LaunchSpeed);

        RNRLayerManager.RemoveElementFromLayer(_layerElement);

        Handler.transform.position -= Vector3.forward * FlightForwardOffset;
        _launchStart = Handler.transform.position;
        // The end point keeps this object's x and z, so the climb is vertical.
        _launchEnd = new Vector3(transform.position.x, 
            FlightPoint.position.y, 
            transform.position.z);

        if (LaunchParticle != null)
        {
            Instantiate(LaunchParticle, transform.position + LaunchParticleOffset, Quaternion.identity);
        }
    }

    public override bool Perform()
    {
        // Vector2.Distance ignores z, so arrival depends only on x and y.
        if (Vector2.Distance(Handler.Actor.transform.position, _launchEnd) < ReachedDistance)
        {
            SelectAirAttack();
        }

        // && binds tighter than ||: the boss moves in "Fly", or in "Launch" once the animation is
        // past frame 0.
        if (Handler.Actor.CurrentAnimationState.Name == "Fly" ||
            Handler.Actor.CurrentAnimationState.Name == "Launch" && Knight.spanim.GetCurFrameIndex() != 0 )
        {
            // Vector3.Lerp clamps t to 1. With LaunchSpeed 1000 and a frame time of 0.016, t is
            // 16, so the boss reaches the end point in one frame.
            Handler.transform.position = Vector3.Lerp(Handler.transform.position, _launchEnd, Time.deltaTime * LaunchSpeed);
        }
        return false;
    }

    void SelectAirAttack()
    {
        // With int arguments, Random.Range returns 0, 1 or 2 with equal odds: 2 picks breath, 1
        // lightning and 0 slam.
        float attackType = Random.Range(0, 3);

        if (attackType > 1)
        {
            Handler.ActivateBehavior<RNRDragonKnightBreathBehavior>();
        }
        else if (attackType > 0)
        {
            Handler.ActivateBehavior<RNRDragonKnightLightningBehavior>();
        }
        else
        {
            Handler.ActivateBehavior<RNRDragonKnightSlamBehavior>();
        }

        Handler.collider.enabled = false;
        SendMessageUpwards("MakeTargetable", false);
    }
}
