/*
 * Defines areas that wander behaviours pick points from: a ring between MinRadius and MaxRadius,
 * or a rectangle given by four offsets. Every zone registers in a static list on Awake and leaves
 * it on destruction. The static lookups search that list for the nearest zone, preferring ones in
 * clear line of sight.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRWanderZone : MonoBehaviour
{
	public static List<RNRWanderZone> Zones = new List<RNRWanderZone>();
	
	private static int _ignoreRaycastLayer = 2;
	
	private Transform _transform;
	
	public bool IsCircular = true;
	
	public float MinRadius = 0.5f;
	public float MaxRadius = 2.0f;
	
	public float NorthOffset = 1.0f;
	public float EastOffset = 1.0f;
	public float SouthOffset = 1.0f;
	public float WestOffset = 1.0f;
	
	public float Top
	{
		get
		{
			return _transform.position.y + NorthOffset;
		}
	}
	
	public float Bottom
	{
		get
		{
			return _transform.position.y - SouthOffset;
		}
	}
	
	public float Right
	{
		get
		{
			return _transform.position.x + EastOffset;
		}
	}
	
	public float Left
	{
		get
		{
			return _transform.position.x - WestOffset;
		}
	}
	
	public Vector3 TopLeft
	{
		get
		{
			return new Vector3(_transform.position.x - WestOffset, _transform.position.y + NorthOffset, _transform.position.z);
		}
	}
	
	public Vector3 TopRight
	{
		get
		{
			return new Vector3(_transform.position.x + EastOffset, _transform.position.y + NorthOffset, _transform.position.z);
		}
	}
	
	public Vector3 BottomRight
	{
		get
		{
			return new Vector3(_transform.position.x + EastOffset, _transform.position.y - SouthOffset, _transform.position.z);
		}
	}
	
	public Vector3 BottomLeft
	{
		get
		{
			return new Vector3(_transform.position.x - WestOffset, _transform.position.y - SouthOffset, _transform.position.z);
		}
	}
	
	public Vector3 Center
	{
		get
		{
			return _transform.position;
		}
	}
	
	private void Awake()
	{
		Zones.Add(this);
		_transform = transform;
	}
	
	private void OnDestroy()
	{
		Zones.Remove(this);
	}
	
	public static RNRWanderZone GetClosestZone(Vector3 aPosition)
	{
		return UnityHelper.GetClosestObject(aPosition, Zones.ToArray(), false);
	}
	
	public static RNRWanderZone GetClosestVisibleZone(Vector3 aPosition, LayerMask aObstructionLayers, GameObject aAgent)
	{
		int layer = aAgent.layer;
		// Layer 2 is Unity's Ignore Raycast layer, so rays starting inside the agent skip its
		// collider; only the agent's own object changes layer, not its children, and the layer is
		// restored below.
		aAgent.layer = _ignoreRaycastLayer;
		
		RNRWanderZone closestZone = null;
		float closestDistance = float.PositiveInfinity;
		for (int i = 0; i < Zones.Count; i++)
		{
			RNRWanderZone zone = Zones[i];
			
			Vector3 direction = zone.Center - aPosition;
			float distance = direction.magnitude;
			
			// The ray starts at the agent and points toward the zone centre.
			Ray ray = new Ray(aPosition, direction);
			// Limiting the cast to the distance means only obstructions between the agent and the
			// centre hide a zone.
			if (Physics.Raycast(ray, distance, aObstructionLayers.value))
			{
				continue;
			}
			
			if (distance < closestDistance)
			{
				closestDistance = distance;
				closestZone = zone;
			}
		}
		
		aAgent.layer = layer;
		
		if (closestZone == null)

		{
			// When every zone is blocked, the nearest one is used regardless of sight.
			closestZone = RNRWanderZone.GetClosestZone(aPosition);
		}
		
		return closestZone;
	}
	
	public Vector3 GetRandomPoint()
	{
		Vector3 point = Vector3.zero;
		if (IsCircular)
		{
			// Zeroing z leaves a point in the disc of MaxRadius; one closer than MinRadius is
			// pushed out along its direction, e.g. 0.3 away becomes 0.5 with MinRadius 0.5. The
			// result keeps the zone's z, while the rectangular branch uses z 0.
			Vector3 randomDirection = Random.insideUnitSphere * MaxRadius;
			randomDirection.z = 0;
			if (randomDirection.magnitude < MinRadius)
			{
				randomDirection = randomDirection.normalized * MinRadius;
			}
			
			point = transform.position + randomDirection;
		}
		else
		{
			float randX = Random.Range(transform.position.x - WestOffset, transform.position.x + EastOffset);
			float randY = Random.Range(transform.position.y - SouthOffset, transform.position.y + NorthOffset);
			point = new Vector3(randX, randY, 0);
		}
		
		return point;
	}

	public bool Contains(Vector3 aPosition)
	{
		if (IsCircular)
		{
			// Both tests are strict, so points exactly on a boundary, or at the centre of a ring,
			// count as outside.
			float distance = Vector2.Distance(transform.position, aPosition);
			return (distance > MinRadius && distance < MaxRadius);
		}
		else
		{
			return (aPosition.x < Right && aPosition.x > Left && aPosition.y < Top && aPosition.y > Bottom);
		}
	}
	
	public Vector3 NormalizePoint(Vector3 aPosition)
	{
		if (IsCircular)
		{
			Vector3 directionFromCenter = aPosition - transform.position;
			float distanceFromCenter = directionFromCenter.magnitude;
			// Clamping the 3D distance moves a point 3 away to distance 2 when MaxRadius is 2; a
			// point at the centre has no direction and returns the centre.
			distanceFromCenter = Mathf.Clamp(distanceFromCenter, MinRadius, MaxRadius);
			
			return transform.position + directionFromCenter.normalized * distanceFromCenter;
		}
		else
		{
			// Each axis is clamped to the rectangle on its own; z is left as given.
			if (aPosition.x > Right)
			{
				aPosition.x = Right;
			}
			if (aPosition.x < Left)
			{
				aPosition.x = Left;
			}
			if (aPosition.y > Top)
			{
				aPosition.y = Top;
			}
			if (aPosition.y < Bottom)
			{
				aPosition.y = Bottom;
			}
			
			return aPosition;
		}
	}
	
	private void OnDrawGizmos()
	{
	}
}
