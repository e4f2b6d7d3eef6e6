/*
 * Activate behavior that adds no fields or logic to its base.
 */
using UnityEngine;

public class RNRJumpAtPlayerBehavior : RNRActivateBehavior
{
	#region Setup Methods

	public RNRJumpAtPlayerBehavior()
	{
	}

	#endregion
}
