/*
 * Moves the tree snake through one random point in each wander zone, in shuffled order, then to
 * LastPoint and finally to ReturnPoint. Steering turns the transform so its right axis faces the
 * next point, blending at TurnSpeed, or at ReturnTurnSpeed on the final leg, and Perform moves
 * along that axis. The run completes when every point is reached, and EndWander then deactivates
 * the object if the tree boss has entered its final form. EndWanderBehavior cuts a running wander
 * short to the last two points, or deactivates the object when the wander isn't running.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRTreeSnakeWanderBehavior : RNRPatternBehavior
{
    public List<RNRWanderZone> Zones = new List<RNRWanderZone>();

    public Transform LastPoint;
    public RNRSpriteFader SpriteFader;

    public RNRPoisonTrailMaker TrailMaker;
    public Transform Sprite;

    public Transform ReturnPoint;
	public RNRAIBehaviorHandler TreeBoss;

    public float MoveSpeed = 5;
    private float _speed;
    public float TurnSpeed = 1;
    public float ReturnTurnSpeed = 10;

    public float ReachedDistance = 0.1f;
    public int MinMoveSections = 3;
    public int MaxMoveSections = 5;

    private List<Vector3> _movePoints = new List<Vector3>();

    protected override void Start()
    {
        base.Start();

        TrailMaker.enabled = false;
        SpriteFader.SetAlpha(0);

        BehaviorStarted += BeginWander;
        BehaviorCompleted += EndWander;
    }

    private void BeginWander(RNRAIBehavior aBehavior)
    {
        TrailMaker.enabled = true;

		SpriteFader.FadeSpriteIn();

        Handler.transform.position = ReturnPoint.position;
        Handler.Actor.SetSpeed(MoveSpeed);

        _movePoints.Clear();

        // The order is reshuffled on every start, so the route differs each run.
        Zones = UnityHelper.ShuffleList(Zones);
        for (int i = 0; i < Zones.Count; i++)
        {
            RNRWanderZone zone = Zones[i];
            _movePoints.Add(zone.GetRandomPoint());
        }

        // Removes the first point exactly equal to LastPoint, if any, then appends LastPoint so it
        // always comes second to last.
        _movePoints.Remove(LastPoint.position);
        _movePoints.Add(LastPoint.position);
        _movePoints.Add(ReturnPoint.position);

        // Establish forward to be down to get accurate movement
        _transform.right = Vector3.down;
    }

    private void EndWander(RNRAIBehavior aBehavior)
    {
        if (TreeBoss.CurrentBehavior.GetType() == typeof(RNRTreeGoddessFinalFormBehavior))
        {
            Handler.gameObject.SetActive(false);
        }
    }

    public override bool Perform()
    {
        Vector3 target = _movePoints[0];
        // Only x and y count toward reaching a point.
        if (((Vector2)(target - transform.position)).magnitude < ReachedDistance)
        {
            _movePoints.RemoveAt(0);
            if (_movePoints.Count == 0)
            {
                return true;
            }

            target = _movePoints[0];

            // On the final leg, the snake turns straight to face the return point and resets the
            // motor instead of blending the turn.
            if (_movePoints.Count == 1)
            {
                _transform.rotation = RNRHelper.GetZRotation(target - _transform.position);
                Handler.Actor.ResetMotor();
            }
        }

        if (_movePoints.Count >= 1)
        {
            // For example, with TurnSpeed 1 and a deltaTime of 0.02, each call closes about 2% of
            // the remaining angle.
            _speed = _movePoints.Count == 1 ? ReturnTurnSpeed : TurnSpeed;
            _transform.rotation = Quaternion.Lerp(_transform.rotation, RNRHelper.GetZRotation(target - _transform.position), Time.deltaTime * _speed);            
        }
        else
        {
            _transform.rotation = RNRHelper.GetZRotation(target - _transform.position);
        }
        

        // Movement follows the transform's right axis, which the rotation above steers.
        Handler.Actor.Move(_transform.right);

        return false;
    }

    private void Update()
    {
        // Keeps the snake invisible whenever another behavior is current.
        if (Handler.CurrentBehavior != this)
        {
            SpriteFader.SetAlpha(0);
        }

        // Keeps the sprite's up axis opposite the movement axis.
        Sprite.up = -_transform.right;
    }

    public void EndWanderBehavior()
    {
        // When the wander is running, the remaining route becomes LastPoint then ReturnPoint, so
        // completion and EndWander still follow.
        if (Handler.CurrentBehavior == this)
        {
            _movePoints.Clear();
            _movePoints.Add(LastPoint.position);
            _movePoints.Add(ReturnPoint.position);
        }
		else 
		{
			Handler.gameObject.SetActive(false);
		}
    }
}
