/*
 * Every physics step, this shows Target while the player's visual center is within
 * ActivateDistance of this object and hides it otherwise, measuring only x and y.
 */
using UnityEngine;

public class RNRPlayerDistanceActivate : MonoBehaviour 
{
	public GameObject Target;
	public float ActivateDistance = 5;
	
	private Transform _transform;
	
	private void Awake ()
	{
		_transform = transform;
	}
	
	private void FixedUpdate() 
	{
		if (GlobalData.Player == null)
		{
			return;
		}
		float distance = Vector2.Distance(_transform.position, GlobalData.Player.VisualCenter.position);
		// A distance exactly equal to ActivateDistance counts as inside, so Target stays active.
		if (distance > ActivateDistance)
		{
			// Target is switched only when its state must change.
			if (Target.activeSelf) 
			{
				Target.SetActive (false);
			}
		}
		else
		{
			if (!Target.activeSelf) 
			{
				Target.SetActive (true);
			}
		}
	}

	void OnDrawGizmos() 
	{
		Gizmos.DrawWireSphere(_transform.position, ActivateDistance);
	}

}
