/*
 * Moves the object in a straight line from where it is to a target Transform over MoveInterval
 * seconds. A move starts through MoveToPosition or, when IsMoveAutomatically is set, by cycling
 * through Points once the idle wait exceeds MinTimeBetweenMoves. A single _timer measures move
 * progress while a target is set and the idle wait otherwise, and both MoveToPosition and
 * CompleteMove reset it. Grounded RNRPlatformObjects inside the trigger are parented to the
 * platform so they ride along.
 */
using UnityEngine;

public class RNRMovingPlatform : MonoBehaviour
{
	public bool IsMoveAutomatically;
	public Transform[] Points = new Transform[0];
	public float MoveInterval = 3.0f;
	public float MinTimeBetweenMoves = 2.0f;
	private Transform _moveTarget;
	
	private Vector3 _startPosition = Vector3.zero;
	private Vector3 _difference = Vector3.zero;

	private int _targetIndex;
	private float _timer;

	private void Start()
	{
		_timer = 0.0f;

		if (IsMoveAutomatically)
		{
			// Automatic mode needs at least one point. Starting on Points[0] with index 0 makes
			// the first automatic move head for Points[1].
			transform.position = Points[0].position;
			_targetIndex = 0;
		}
	}

	private void OnTriggerStay(Collider aOther)
	{
		RNRPlatformObject platformObject = aOther.GetComponent<RNRPlatformObject>();
		if (platformObject != null)
		{
			if (platformObject.IsGrounded && platformObject.Platform == null)
			{
				platformObject.SetToPlatform(this);
			}
		}
	}

	private void OnTriggerExit(Collider aOther)
	{
		RNRPlatformObject platformObject = aOther.GetComponent<RNRPlatformObject>();
		if (platformObject != null)
		{
			platformObject.RemoveFromPlatform();
		}
	}

	private void LateUpdate()
	{
		if (_moveTarget != null)
		{
			// Clamping to 1 lands the last frame exactly on the target; with MoveInterval 3, a
			// _timer of 1.5 puts the platform halfway.
			float percentage = Mathf.Min(1.0f, _timer / MoveInterval);
			
			transform.position = _startPosition + _difference * percentage;
			
			if (percentage == 1.0f)
			{
				CompleteMove();
			}
			
			_timer += Time.deltaTime;
		}
		else if (IsMoveAutomatically)
		{
			if (_timer > MinTimeBetweenMoves)
			{
				_targetIndex = (_targetIndex + 1) % Points.Length;
				MoveToPosition(Points[_targetIndex]);
			}
			
			_timer += Time.deltaTime;
		}
	}

	public void MoveToPosition(Transform aTarget)
	{
		_moveTarget = aTarget;
		_startPosition = transform.position;
		_difference = _moveTarget.position - _startPosition;
		
		_timer = 0.0f;
	}

	private void CompleteMove()
	{
		_moveTarget = null;
		_timer = 0.0f;
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Moving Platform", false);
		
		if (Points == null)
		{
			return;
		}

		for (int i = 0; i < Points.Length; i++)
		{
			Transform pointA = Points[i];
			if (pointA == null)
			{
				continue;
			}

			int nextIndex = (i + 1)%Points.Length;
			Transform pointB = Points [nextIndex];
			if (pointB != null && pointB != pointA)
			{
				Gizmos.DrawLine(pointA.position, pointB.position);
			}
			Gizmos.DrawSphere(pointA.position, 5.0f);
		}
	}
}
