/*
 * Registers routes of transform points in a static list for lookup, and draws each as a closed
 * loop in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRPatrolRoute : MonoBehaviour
{
	public static List<RNRPatrolRoute> PatrolRoutes = new List<RNRPatrolRoute>();
	
	public string RouteName = string.Empty;
	
	public Transform[] Points = new Transform[0];
	
	void Awake ()
	{
		PatrolRoutes.Add(this);
	}
	
	void OnDestroy ()
	{
		PatrolRoutes.Remove(this);
	}
	
	public int Length
	{
		get
		{
			return Points.Length;
		}
	}
	
	public Transform GetNode(int aIndex)
	{
		// aIndex must lie within 0..Length-1.
		return Points[aIndex];
	}
	
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.magenta;
		for (int i = 0; i < Points.Length; i++)
		{
			// The modulo closes the loop, so the last point connects back to the first; null
			// points are skipped.
			int next = (i + 1) % Points.Length;
			if (next < Points.Length)
			{
				Transform point = Points[i];
				Transform nextPoint = Points[next];
				
				if (point != null)
				{
					if (nextPoint != null)
					{
						Gizmos.DrawLine(point.position, nextPoint.position);
					}
					
					Gizmos.DrawSphere(point.position, 0.1f);
				}
			}
		}
	}
}
