using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Lock-on targeting: builds a list of visible targets ranked by priority, then distance, and
/// cycles through them.
/// </summary>
public class RNRTargetHandler : MonoBehaviour
{
	public bool IsTargeting = false;
	public RNRTargetable CurrentTarget;
	public RNRTargetable PreviousTarget;
	public LayerMask ObstructionMask;
	public RNRCameraController GameCamera;
	public RNRPlayer Player;
	public Transform TargetIndicator = null;
	public float MinTargetSelectAngle = 30.0f;
	public float MaxVisibleDistance = 850;
	public float TargetBreakDistance = 15;
	public float MinReTargetTime = 1.5f;

	static RNRTargetHandler _instance = null;

	List<RNRTargetable> _potentialTargets = new List<RNRTargetable>();
	List<RNRTargetable> _previousTargets = new List<RNRTargetable>();
	float _previousTargetTime = 0.0f;

	public event EventsDelegatesAndEnums.NotifyHandler ObjectTargeted;

	// Use this for initialization
	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		if (GameCamera == null)
		{
			GameCamera = GlobalData.GameCamera;
		}

		// Expects a parent holding an RNRHealthComponent; its death turns targeting off.
		transform.parent.GetComponent<RNRHealthComponent>().Killed += DisableTargeting;
	}

	public void ReEnableTageting()
	{
		enabled = true;
	}

	public void DisableTargeting()
	{
		SetTarget(null);
		enabled = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Player.Health <= 0)
			return;

		GetPotentialTargets();
		if (IsTargeting)
		{
			// The lock breaks when the target is gone, untargetable, or at least
			// TargetBreakDistance (15 by default) away, and moves to the next candidate.
			if (CurrentTarget == null ||
				Vector2.Distance(CurrentTarget.TargetPoint.position, transform.position) >= TargetBreakDistance ||
				CurrentTarget.IsTargetable == false)
			{
				SelectNextTarget();
			}
		}
	}

	bool IsObjectVisible(RNRTargetable aTargetable)
	{
		if (GlobalData.Player == null)
			return false;

		// Visible means within half the camera width and height of the player's visual center and
		// with no ObstructionMask hit along the ray.
		Vector3 v = aTargetable.TargetPoint.position - GlobalData.Player.VisualCenter.position;
		float x = Mathf.Abs(v.x);
		float y = Math.Abs(v.y);
		if (x < GameCamera.CameraWidth / 2.0f &&
			y < GameCamera.CameraHeight / 2.0f)
		{
			// The ray starts from this transform but uses the offset from the player's visual
			// center as its direction and length.
			if (Physics.Raycast(transform.position, v, v.magnitude, ObstructionMask) == false)
			{
				return true;
			}
		}
		return false;
	}

	void GetPotentialTargets()
	{
		_potentialTargets.Clear();
		for (int i = 0; i < RNRTargetable.Targetables.Count; i++)
		{
			RNRTargetable targetable = RNRTargetable.Targetables[i];
			if (targetable == null || targetable.IsTargetable == false || targetable.gameObject.activeSelf == false)
			{
				continue;
			}

			// && binds tighter than ||, so a distance-override target within TargetDistance is
			// kept even when off screen or obstructed.
			if (targetable.IsDistanceOverride && Vector2.Distance(targetable.TargetPoint.position, transform.position) < targetable.TargetDistance ||
				IsObjectVisible(targetable))
			{
				_potentialTargets.Add(targetable);
			}
		}

		_potentialTargets.Sort(CompareByPriorityThenDistance);
	}

	/// <summary>
	/// Higher Priority sorts first; equal priorities sort nearer first.
	/// </summary>
	int CompareByPriorityThenDistance(RNRTargetable a, RNRTargetable b)
	{
		if (a.Priority > b.Priority)
			return -1;
		else if (a.Priority == b.Priority)
		{
			float aDis = (transform.position - a.TargetPoint.position).magnitude;
			float bDis = (transform.position - b.TargetPoint.position).magnitude;

			return aDis.CompareTo(bDis);
		}

		return 1;
	}

	public void BeginTargeting()
	{
		GetPotentialTargets();
		// Pressing again within MinReTargetTime (1.5 s) of ending resumes the cycle and skips
		// targets already used, instead of restarting at the best one.
		if (Time.time - _previousTargetTime < MinReTargetTime)
		{
			SelectNextTarget();
		}
		else if (_potentialTargets.Count > 0)
		{
			_previousTargets.Clear();
			SetTarget(_potentialTargets[0]);
		}

		IsTargeting = true;
	}

	/// <summary>
	/// Picks the best candidate not yet used; once all are used the history is cleared and it wraps
	/// to the best. With no candidates targeting ends.
	/// </summary>
	public void SelectNextTarget()
	{
		for (int i = 0; i < _potentialTargets.Count; ++i)
		{
			RNRTargetable targetable = _potentialTargets[i];
			if (targetable != null && targetable != CurrentTarget && _previousTargets.Contains(targetable) == false)
			{
				SetTarget(targetable);
				return;
			}
		}

		_previousTargets.Clear();
		if (_potentialTargets.Count > 0)
		{
			SetTarget(_potentialTargets[0]);
		}
		else
		{
			EndTargeting();
		}
	}

	/// <summary>
	/// Every replaced target goes into the history, so the cycle can move on from it.
	/// </summary>
	void SetTarget(RNRTargetable aTarget)
	{
		if (CurrentTarget != null)
		{
			_previousTargets.Add(CurrentTarget);
		}

		CurrentTarget = aTarget;

		OnObjectTargeted();
	}

	public void OnObjectTargeted()
	{
		if (ObjectTargeted != null)
			ObjectTargeted();
	}

	public void EndTargeting()
	{
		SetTarget(null);
		_previousTargetTime = Time.time;
		IsTargeting = false;
	}

	/// <summary>
	/// Picks the candidate whose offset from the current target is closest in angle to aDirection;
	/// the distance sort only settles ties, since the comparison is strict.
	/// </summary>
	public void SelectTargetInDirection(Vector2 aDirection)
	{
		if (CurrentTarget == null)
			return;

		List<RNRTargetable> sortedTargets = new List<RNRTargetable>(_potentialTargets);
		sortedTargets.Sort(SortByDistanceToCurrentTarget);

		float angle = UnityHelper.Vector2ToAngle(aDirection);
		RNRTargetable nextTarget = null;
		float nextAngle = float.PositiveInfinity;
		for (int i = 0; i < sortedTargets.Count; ++i)
		{
			RNRTargetable targetable = sortedTargets[i];
			if (targetable == CurrentTarget)
				continue;

			if (targetable == null)
				continue;

			float tempAngle = RNRHelper.AngleDifferenceBetweenXYVectors(aDirection, targetable.TargetPoint.position - CurrentTarget.TargetPoint.position);
			if (tempAngle < nextAngle)
			{
				nextTarget = targetable;
				nextAngle = tempAngle;
			}
		}

		if (nextTarget != null)
		{
			SetTarget(nextTarget);
		}
	}

	/// <summary>
	/// Static, so it reads the last handler that ran Awake through _instance; it needs a non-null
	/// CurrentTarget.
	/// </summary>
	static int SortByDistanceToCurrentTarget(RNRTargetable a, RNRTargetable b)
	{
		float aDis = Vector2.Distance(_instance.CurrentTarget.TargetPoint.position, a.TargetPoint.position);
		float bDis = Vector2.Distance(_instance.CurrentTarget.TargetPoint.position, b.TargetPoint.position);

		return aDis.CompareTo(bDis);
	}
}
