/*
 * Gathers RNRActor components tagged Enemy that enter this object's trigger and drops each one
 * when RNRActor raises its static ActorRemoved event. When that drop empties the list,
 * AllActorsKilled is raised. The subscription is made in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNREnemyTracker : MonoBehaviour
{
	public List<RNRActor> Enemies = new List<RNRActor>();
	public RNRSpawner[] Spawners = new RNRSpawner[0];

	private RNRMessenger _messenger;

	public event EventsDelegatesAndEnums.NotifyHandler AllActorsKilled;

	private void Start()
	{
		_messenger = GetComponent<RNRMessenger>();

		RNRActor.ActorRemoved += DetermineActive;
	}

	private void OnDestroy()
	{
		RNRActor.ActorRemoved -= DetermineActive;
	}

	private void DetermineActive(RNRActor aActor)
	{
		// Only tracked actors are handled, so other removals never raise the event, and it fires
		// only when a removal leaves the list empty.
		if (Enemies.Contains(aActor))
		{
			Enemies.Remove(aActor);
			
			if (Enemies.Count == 0)
			{
				OnAllActorsKilled();
			}
		}
	}

	public bool AllEnemiesDead
	{
		// Also true before any enemy has entered the trigger.
		get { return Enemies.Count == 0; }
	}

	public void AddToTracker(RNRActor aEnemy)
	{
		if (!Enemies.Contains(aEnemy))
		{
			Enemies.Add(aEnemy);
		}
	}

	private void OnTriggerEnter(Collider aOther)
	{
		if (aOther.tag == "Enemy")
		{
			RNRActor enemy = aOther.GetComponent<RNRActor>();

			if (enemy != null)
			{
				AddToTracker(enemy);
			}
		}  
	}

	public void OnAllActorsKilled()
	{
		if (AllActorsKilled != null)
		{
			AllActorsKilled();
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Enemy Tracker", false);
	}
}
