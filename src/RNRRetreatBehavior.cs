using UnityEngine;

/// <summary>
/// Logic that controls retreating for a monster after attacking the player
/// </summary>
public class RNRRetreatBehavior : RNRDistanceActivateBehavior 
{	
	//Settings
    /// <summary>
    /// At least how far away the monster will retreat to
    /// </summary>
    public float MinRetreatDistance = 100;
    /// <summary>
    /// At most how far away the monster will retreat to
    /// </summary>
    public float MaxRetreatDistance = 300;
    /// <summary>
    /// How often the monster will recalculate a retreat spot if it has not arrived to its current one
    /// </summary>
    public float RecalculateInterval = 2f;
    /// <summary>
    /// How close the monster gets to a retreat point to be considered arrived
    /// </summary>
    public float PathReachedDistance = 0.1f;
    public float CorneredDistance = 1.5f;
    public float CorneredDistanceCheck = 4f;
    /// <summary>
    /// The animation state to be used while retreating
    /// </summary>
    public string AnimState = "Walk";
    /// <summary>
    /// The angle from the given retreat spot that can be used if the monster would run into a wall at that point
    /// </summary>
    public float RetreatVariance = 135;
    /// <summary>
    /// Movement speed of the monster while retreating
    /// </summary>
    public float Speed = 25;
	
	//private variables
	private Vector3 _moveTarget = Vector3.zero;
	private float _timer;
	
	//Methods
    protected override void Start()
    {
        base.Start();

        BehaviorStarted += FindRetreatSpot;
    }
    private void FindRetreatSpot(RNRAIBehavior aBehavior)
    {    
        Handler.Actor.SetSpeed(Speed);

        //Gets a fuzzy direction away from the player
        Vector3 awayFromPlayer = Handler.Actor.GetFuzzyDirection(Handler.Actor.VisualCenter.position - GlobalData.Player.VisualCenter.position, RetreatVariance);
        // Scaled to a random distance between the min and max retreat distance along the fuzzy
        // away direction.
        awayFromPlayer = awayFromPlayer.normalized * UnityEngine.Random.Range(MinRetreatDistance, MaxRetreatDistance);
        _moveTarget = transform.position + awayFromPlayer;

        RaycastHit hit = new RaycastHit();

        // If a hit lies within CorneredDistance along the away direction, the monster is treated
        // as cornered and heads to the path node nearest a point behind it, toward the player
        // side.
        if (Physics.Raycast(transform.position, awayFromPlayer, out hit, CorneredDistance))
        {
            _moveTarget = AStarLite.Instance.GetClosestNode(transform.position - awayFromPlayer * 2f).Position;
        }

        _timer = 0f;
    }
    public override bool Perform()
    {
        // The retreat ends once the player is beyond ActivateDistance.
        if (Vector2.Distance(GlobalData.Player.VisualCenter.position, Handler.Actor.VisualCenter.position) > ActivateDistance)
        {
            return true;
        }
                
        Handler.Actor.PathMove(_moveTarget, Speed);

        if (_timer > RecalculateInterval)
        {
            FindRetreatSpot(this);
        }

        _timer += Time.deltaTime;
        return false;
    }
    public override void DistanceActivate()
    {
        Handler.ActivateBehavior<RNRRetreatBehavior>();
    }
}
