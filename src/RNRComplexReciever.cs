/*
 * Raises RequisitesMet once every enabled condition holds: each switch matches its desired state,
 * the enemy tracker reports all enemies dead, every listed health target is at zero hit points,
 * and every player trigger has been entered at least once. Awake wires each trigger's enter event
 * to a per-index flag and a running count. Start subscribes CheckRequisitesMet to the tracker's
 * AllActorsKilled event and to each target's Killed event, and other code can also call it as a
 * messengable method. Entering a trigger only updates the count, so the check runs on the next
 * kill event or external call. The Add, Remove and Resize methods grow or shrink the editable
 * arrays and keep existing entries.
 */
using UnityEngine;

public class RNRComplexReciever : MonoBehaviour
{
	public event EventsDelegatesAndEnums.NotifyHandler RequisitesMet;
	
	public bool IsMultipleSwitches = true;
	public RNRSwitch[] Switches = new RNRSwitch[0];
	/// <summary>
	/// Paired index for index with Switches. ResizeSwitches keeps both arrays the same length, and
	/// CheckSwitchesActive reads this array at each Switches index.
	/// </summary>
	public bool[] DesiredStates = new bool[0];
	public bool IsEnemiesDead = true;
	public RNREnemyTracker EnemyTracker;
	public bool IsSpecificEnemiesDead = true;
	public RNRHealthComponent[] TargetHealths = new RNRHealthComponent[0];
	
	public bool IsTrackTriggersEntered = true;
	public RNRPlayerTrigger[] PlayerTriggers = new RNRPlayerTrigger[0];
	
	private int _triggersEntered;
	/// <summary>
	/// One flag per PlayerTriggers entry, so entering the same trigger again does not raise
	/// _triggersEntered a second time.
	/// </summary>
	private bool[] _triggerEnteredFlags = new bool[0];
	private RNRMessenger _messenger;
	
	// Use this for initialization
	void Awake ()
	{
		_messenger = GetComponent<RNRMessenger>();
		if (IsTrackTriggersEntered)
		{
			// Sized from PlayerTriggers as it stands at Awake, and each trigger's subscription
			// uses the index it had at that time.
			_triggerEnteredFlags = new bool[PlayerTriggers.Length];
			for (int i = 0; i < PlayerTriggers.Length; i++)
			{
				// The for-loop variable is shared by all iterations, so without this copy every
				// delegate would see the final value of i instead of its own index.
				int index = i;
				PlayerTriggers[i].PlayerEnter += new EventsDelegatesAndEnums.NotifyHandler(delegate { MarkTriggerEntered(index); });
			}
		}
	}

    void Start()
    {
        if (EnemyTracker != null)
        {
            EnemyTracker.AllActorsKilled += new EventsDelegatesAndEnums.NotifyHandler(CheckRequisitesMet);
        }
        if (IsSpecificEnemiesDead)
        {
            for (int i = 0; i < TargetHealths.Length; i++)
            {
                TargetHealths[i].Killed += new EventsDelegatesAndEnums.NotifyHandler(CheckRequisitesMet);
            }
        }
    }
	
	private void UpdatePlayerTriggerCount()
	{
		// Called once per distinct trigger, the first time that trigger is entered.
		_triggersEntered++;
	}
	
	private void MarkTriggerEntered(int aIndex)
	{
		// Repeat entries of an already-flagged trigger return here, so the count never exceeds the
		// number of distinct triggers.
		if (_triggerEnteredFlags[aIndex])
			return;
		_triggerEnteredFlags[aIndex] = true;
		UpdatePlayerTriggerCount();
	}
	
	[RNRMessengable]
	public void CheckRequisitesMet()
	{
		// Each enabled condition returns early on its first failure, and OnRequisitesMet is
		// reached only when none of them fails.
		if (IsMultipleSwitches && !CheckSwitchesActive())
			return;
		// If no tracker is assigned, this condition is treated as met.
		if (IsEnemiesDead && EnemyTracker != null && !EnemyTracker.AllEnemiesDead)
			return;
		if (IsSpecificEnemiesDead)
		{
			for (int i = 0; i < TargetHealths.Length; i++)
			{
				RNRHealthComponent target = TargetHealths[i];
				// Null entries are skipped and so count as dead. For example, with targets at 0
				// and 3 hit points, the method returns at the second target.
				if (target != null)
				{
					if (target.HitPoints > 0)
						return;
				}
			}
		}
		// For example, with 3 triggers of which 2 have been entered, 2 < 3 and the method returns.
		if (IsTrackTriggersEntered && _triggersEntered < PlayerTriggers.Length)
			return;
		
		OnRequisitesMet();
	}
	
	private bool CheckSwitchesActive()
	{
		// An empty Switches array passes. DesiredStates must be at least as long as Switches,
		// because it is read at the same index.
		for (int i = 0; i < Switches.Length; i++)
		{
			if (Switches[i].IsActive != DesiredStates[i])
				return false;
		}
		return true;
	}
	
	public void OnRequisitesMet()
	{
		// Null when nothing has subscribed, in which case nothing is raised.
		if (RequisitesMet != null)
			RequisitesMet();
	}

	#region Managing Sizes

	public void AddSwitch()
	{
		ResizeSwitches(Switches.Length + 1);
	}

	public void RemoveSwitch()
	{
		ResizeSwitches(Switches.Length - 1);
	}

	private void ResizeSwitches(int aNewValue)
	{
		// Clamped so that removing from an empty array gives size 0 rather than a negative array
		// length.
		int newSize = Mathf.Max(0, aNewValue);
		RNRSwitch[] holder = Switches;
		bool[] boolHolder = DesiredStates;

		Switches = new RNRSwitch[newSize];
		DesiredStates = new bool[newSize];

		// Copies the first min(old, new) entries. Shrinking from 3 to 2 drops the last pair, and
		// growing from 2 to 3 leaves the new slot null with a desired state of false.
		for (int i = 0; i < Switches.Length; i++)
		{
			if (i < holder.Length)
			{
				Switches[i] = holder[i];
				DesiredStates[i] = boolHolder[i];
			}
		}
	}

	public void AddTargetHealth()
	{
		ResizeTargetHealths(TargetHealths.Length + 1);
	}

	public void RemoveTargetHealth()
	{
		ResizeTargetHealths(TargetHealths.Length - 1);
	}

	private void ResizeTargetHealths(int aNewValue)
	{
		int newSize = Mathf.Max(0, aNewValue);
		RNRHealthComponent[] holder = TargetHealths;

		TargetHealths = new RNRHealthComponent[newSize];

		for (int i = 0; i < TargetHealths.Length; i++)
		{
			if (i < holder.Length)
			{
				TargetHealths[i] = holder[i];
			}
		}
	}

	public void AddPlayerTrigger()
	{
		ResizePlayerTriggers(PlayerTriggers.Length + 1);
	}

	public void RemovePlayerTrigger()
	{
		ResizePlayerTriggers(PlayerTriggers.Length - 1);
	}

	private void ResizePlayerTriggers(int aNewValue)
	{
		int newSize = Mathf.Max(0, aNewValue);
		RNRPlayerTrigger[] holder = PlayerTriggers;

		PlayerTriggers = new RNRPlayerTrigger[newSize];

		for (int i = 0; i < PlayerTriggers.Length; i++)
		{
			if (i < holder.Length)
			{
				PlayerTriggers[i] = holder[i];
			}
		}
	}

    private void OnDrawGizmos()
    {
        // Unity looks up an icon by this name in the project's Gizmos folder.
        Gizmos.DrawIcon(transform.position, "Complex Receiver");
    }
	#endregion
}
