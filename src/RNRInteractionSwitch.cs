/*
 * Hooks an empty handler onto the base class's InteractionBegin event when Start runs.
 */
using UnityEngine;

public class RNRInteractionSwitch : RNRInteractableObject
{
	public bool HoldToInteract;

	protected override void Start()
	{
		base.Start();
		base.InteractionBegin += new EventsDelegatesAndEnums.NotifyHandler(this.BeginSwitchPull);
	}

	private void BeginSwitchPull()
	{
	}
}
