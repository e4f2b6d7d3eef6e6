/*
 * Owns an actor's AI behaviours, the components on BehaviorContainer, and runs one at a time.
 * Pattern behaviours, sorted by PatternIndex, form a loop: each completion advances to the next
 * and wraps to the first. Activate behaviours run only when requested through ActivateBehavior,
 * subject to CanBeInterrupted and Priority, and on completion fall back to the first pattern
 * behaviour. Every switch goes through SetCurrentBehavior, which fires the exit or completion
 * event on the old behaviour and the start event on the new.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRAIBehaviorHandler : MonoBehaviour
{
	private RNRActor _actor;
	
	public RNRActor Actor
	{
		get
		{
			return _actor;
		}
	}
	
	public LayerMask LOSMask;
	
	public List<RNRAIBehavior> AllBehaviors = new List<RNRAIBehavior>();
	
	private List<RNRPatternBehavior> _patternBehaviors = new List<RNRPatternBehavior>();
	public List<RNRPatternBehavior> PatternBehaviors
	{
		get { return _patternBehaviors; }
	}
	
	private List<RNRActivateBehavior> _activatedBehaviors = new List<RNRActivateBehavior>();
	
	public RNRAIBehavior CurrentBehavior;
	
	public GameObject BehaviorContainer;
	
	private Transform _transform;
	public Transform RNRTransform
	{
		get { return _transform; }
	}
	
	public Vector3 Position
	{
		get
		{
			return _transform.position;
		}
		set
		{
			_transform.position = value;
		}
	}
	
	public Vector3 VisualCenter
	{
		get
		{
			return _actor.VisualCenter.position;
		}
	}
	
	/// <summary>
	/// Returns an existing behaviour of exactly type T, or adds one to BehaviorContainer; a new
	/// pattern behaviour is appended at the end of the loop, not placed by its PatternIndex.
	/// </summary>
	public T RegisterBehavior<T>() where T : RNRAIBehavior
	{
		for (int i = 0; i < AllBehaviors.Count; i++)
		{
			RNRAIBehavior b = AllBehaviors[i];
			if (b.GetType() == typeof(T))
			{
				return b as T;
			}
		}
		
		T behavior = BehaviorContainer.AddComponent<T>();
		RNRPatternBehavior patternBehavior = behavior as RNRPatternBehavior;
		if (patternBehavior != null)
		{
			_patternBehaviors.Add(patternBehavior);
		}
		else
		{
			RNRActivateBehavior activateBehavior = behavior as RNRActivateBehavior;
			if (activateBehavior != null)
			{
				_activatedBehaviors.Add(activateBehavior);
			}
		}
		AllBehaviors.Add(behavior);
		behavior.Handler = this;
		
		return behavior;
	}
	
	/// <summary>
	/// Unlike GetBehavior, the as-cast also matches subclasses of T; only the first match in
	/// AllBehaviors is removed.
	/// </summary>
	public void RemoveBehavior<T>() where T : RNRAIBehavior
	{
		for (int i = 0; i < AllBehaviors.Count; i++)
		{
			T b = AllBehaviors[i] as T;
			if (b != null)
			{
				ReleaseBehavior(b);
				return;
			}
		}
	}
	
	public T GetBehavior<T>() where T : RNRAIBehavior
	{
		for (int i = 0; i < AllBehaviors.Count; i++)
		{
			if (AllBehaviors[i].GetType() == typeof(T))
			{
				return AllBehaviors[i] as T;
			}
		}
		
		return null;
	}
	
	private void ReleaseBehavior(RNRAIBehavior aBehavior)
	{
		RNRPatternBehavior patternB = aBehavior as RNRPatternBehavior;
		if (patternB != null)
		{
			_patternBehaviors.Remove(patternB);
		}
		else
		{
			RNRActivateBehavior activateB = aBehavior as RNRActivateBehavior;
			if (activateB != null)
			{
				_activatedBehaviors.Remove(activateB);
			}
		}
		
		AllBehaviors.Remove(aBehavior);
		Destroy(aBehavior);
	}
	
	private static int CompareByPatternIndex(RNRPatternBehavior a, RNRPatternBehavior b)
	{
		return a.PatternIndex.CompareTo(b.PatternIndex);
	}
	
	void Awake()
	{	
		// Without a container, every behaviour list stays empty.
		if (BehaviorContainer == null)
		{
			Debug.LogError("The Behavior Container has not been set for " + gameObject.name + "'s Behavior Handler");
		}
		else
		{
			GetStartingBehaviors();
		}
		
		_actor = GetComponent<RNRActor>();
		_transform = transform;
	}
	
	private void GetStartingBehaviors()
	{
		RNRAIBehavior[] behaviors = BehaviorContainer.GetComponents<RNRAIBehavior>();
		for (int i = 0; i < behaviors.Length; i++)
		{
			AllBehaviors.Add(behaviors[i]);
			RNRPatternBehavior patternB = behaviors[i] as RNRPatternBehavior;
			if (patternB != null)
			{
				_patternBehaviors.Add(patternB);
			}
			else
			{
				RNRActivateBehavior activateB = behaviors[i] as RNRActivateBehavior;
				if (activateB != null)
				{
					_activatedBehaviors.Add(activateB);
				}
			}
			
			behaviors[i].Handler = this;
		}
		
		_patternBehaviors.Sort(CompareByPatternIndex);
	}
	
	private void SetCurrentBehavior(RNRAIBehavior aBehavior)
	{
		SetCurrentBehavior(aBehavior, false);
	}
	
	private void SetCurrentBehavior(RNRAIBehavior aBehavior, bool aIsComplete)
	{
		// The Unity equality makes this == null true once the component has been destroyed.
		if (this == null || enabled == false)
		{
			return;
		}
		
		if (CurrentBehavior != null)
		{
			if (aIsComplete)
			{
				CurrentBehavior.OnBehaviorCompleted();
			}
			else
			{
				CurrentBehavior.OnBehaviorExited();
			}
		}
		
		CurrentBehavior = aBehavior;
		if (aBehavior != null)
		{
			CurrentBehavior.OnBehaviorStarted();
		}
	}
	
	void Update()
	{
		if (gameObject.activeSelf == false || enabled == false || (_actor != null && _actor.HitPoints <= 0))
		{
			return;
		}
		
		UpdateCurrentBehavior();
	}
	
	private void UpdateCurrentBehavior()
	{
		if (CurrentBehavior != null)
		{
			if (CurrentBehavior.Perform())
			{
				CompleteCurrentBehavior();
			}
		}
		else
		{
			// Needs at least one pattern behaviour; an idle handler starts the first in sorted
			// order.
			SetCurrentBehavior(_patternBehaviors[0]);
		}
	}
	
	private void CompleteCurrentBehavior()
	{
		RNRPatternBehavior patternB = CurrentBehavior as RNRPatternBehavior;
		if (patternB != null)
		{
			int index = _patternBehaviors.IndexOf(patternB);
			// Wraps around: with three pattern behaviours, finishing index 2 gives (2 + 1) % 3 =
			// 0.
			index = (index + 1) % _patternBehaviors.Count;
			SetCurrentBehavior(_patternBehaviors[index], true);
		}
		else
		{
			SetCurrentBehavior(_patternBehaviors[0], true);
		}
	}
	
	public void ForceActivateBehavior<T>() where T : RNRActivateBehavior
	{
		T behavior = GetBehavior<T>();
		if (behavior == null)
		{
			return;
		}
		
		// Raising the priority to 10000 lets the request pass the priority test unless the current
		// behaviour is higher still; CanBeInterrupted is still respected. The original value is
		// restored after the attempt.
		int eventual_prior = behavior.Priority;
		behavior.Priority = 10000;
		
		ActivateBehavior<T>();
		
		behavior.Priority = eventual_prior;
	}
	
	public bool ActivateBehavior<T>() where T : RNRActivateBehavior
	{
		if (CurrentBehavior == null)
		{
			SetCurrentBehavior(GetBehavior<T>());
		}
		
		// Returns false when T is already current, including right after the idle case above has
		// started it.
		if (CurrentBehavior != null && CurrentBehavior.GetType() == typeof(T))
		{
			return false;
		}
		
		for (int i = 0; i < _activatedBehaviors.Count; i++)
		{
			RNRActivateBehavior b = _activatedBehaviors[i];
			if (b.GetType() == typeof(T) && CurrentBehavior != null && CurrentBehavior.CanBeInterrupted)
			{
				RNRActivateBehavior current = CurrentBehavior as RNRActivateBehavior;
				// Equal priority interrupts; only a strictly higher current priority refuses, e.g.
				// current 4 against requested 3. A current pattern behaviour carries no priority,
				// so it is replaced whenever it is interruptible.
				if (current != null && current.Priority > b.Priority)
				{
					return false;
				}
				
				SetCurrentBehavior(b);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Ends the current behaviour with its exit event, not completion; the next Update restarts the
	/// pattern loop at its first entry.
	/// </summary>
	public void Reset()
	{
		SetCurrentBehavior(null);
	}
	
	private void OnCollisionEnter(Collision aCollision)
	{
		if (CurrentBehavior != null)
		{
			CurrentBehavior.OnCollide(aCollision.gameObject);
		}
	}
}
