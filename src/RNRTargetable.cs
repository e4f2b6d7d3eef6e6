using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registers itself in the static Targetables list for its whole lifetime; Awake adds it and
/// OnDestroy removes it.
/// </summary>
public class RNRTargetable : MonoBehaviour
{
	public Vector3 ArrowLocation
	{
		get { return TargetPoint.position + Vector3.up * IndicatorOffset; }
	}

	public static List<RNRTargetable> Targetables = new List<RNRTargetable>();
	
	public Transform TargetPoint;
	public float IndicatorOffset = 0.03f;
	public int Priority = 2;
	public bool IsTargetable = true;
	public bool IsDistanceOverride;
	public float TargetDistance = 10.0f;

	void Awake()
	{
		Targetables.Add(this);
	}
    
	void Start()
	{
		// Falls back to its own transform so TargetPoint is never null after Start.
		if (TargetPoint == null)
			TargetPoint = transform;
		RNRHealthComponent healthComponent = GetComponent<RNRHealthComponent>();
		if (healthComponent != null)
		{
			healthComponent.Killed += RemoveTargetable;
		}
	}

	/// <summary>
	/// Destroys only this component, so the object stops being a target but is not itself removed.
	/// </summary>
	void RemoveTargetable()
	{

		Destroy(this);
	}

	void OnDestroy()
	{
		Targetables.Remove(this);
	}

	public void MakeTargetable(bool aIsTargetable)
	{
		IsTargetable = aIsTargetable;
	}
}
