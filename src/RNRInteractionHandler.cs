using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Picks at most one interactable per frame: the nearest one that is interactable, active, in
/// range, inside the facing cone and not blocked.
/// </summary>
public class RNRInteractionHandler : MonoBehaviour
{

	public RNRInteractableObject CurrentInteractionTarget = null;

	public LayerMask BlockingLayers = 0;
	public float MaxFacingTolerance = 30.0f;
	public float MaxInteractDistance = 1.0f;
	private bool _isInteracting = false;

	public bool IsInteracting
	{
		get { return _isInteracting; }
	}

	void Update()
	{
		// While an interaction runs, or with no player, target selection is frozen and only the
		// current interaction is ticked.
		if (_isInteracting || GlobalData.Player == null)
		{
			UpdateInteraction();
			return;
		}

		// Walks backwards so removing a destroyed entry does not skip the next item.
		for (int i = RNRInteractableObject.InteractableObjects.Count - 1; i >= 0; i--)
		{
			RNRInteractableObject interactable = RNRInteractableObject.InteractableObjects[i];
			if (interactable == null)
			{
				RNRInteractableObject.InteractableObjects.Remove(interactable);
			}
		}

		// Sort in order of distance to player
		RNRInteractableObject.InteractableObjects.Sort(CompareDistanceToPlayer);

		// Don't use Unity to get forward vector for Vita compatibility sake
		bool targetAquired = false;
		Vector3 playerForward = RNRHelper.ComplexDirectionToXYVector(GlobalData.Player.ComplexFacingDirection);
		// The list is sorted nearest first, so the first object to pass every check wins and the
		// loop stops; objects after it keep whatever state they had.
		for (int i = 0; i < RNRInteractableObject.InteractableObjects.Count; i++)
		{
			RNRInteractableObject interactable = RNRInteractableObject.InteractableObjects[i];
			if (interactable.InteractionPoint == null || interactable.IsInteractable == false || interactable.gameObject.activeSelf == false)
			{
				if (interactable == CurrentInteractionTarget)
				{
					DisableInteraction(interactable);
				}
				continue;
			}


			// Cast to Vector2 drops z, so distance and angle are measured in the XY plane only.
			Vector2 playerToInteractable = interactable.InteractionPoint.position - GlobalData.Player.VisualCenter.position;

			// Too far, skip
			if (playerToInteractable.magnitude > interactable.MaxInteractionDistance)
			{
				DisableInteraction(interactable);
				continue;
			}

			// Facing tolerance check
			if (Mathf.Abs(Vector2.Angle(playerForward, playerToInteractable)) > MaxFacingTolerance)
			{
				DisableInteraction(interactable);
				continue;
			}

			// Check if we are not blocked
			if (Physics.Linecast(GlobalData.Player.VisualCenter.position, interactable.InteractionPoint.position, BlockingLayers.value) == true)
			{
				DisableInteraction(interactable);
				continue;
			}

			EnableInteraction(interactable);
			targetAquired = true;
			break;
		}
	}

	/// <summary>
	/// Always deactivates the old target before activating the new one, so at most one object is
	/// active at a time.
	/// </summary>
	void SetInteractionTarget(RNRInteractableObject aInteractable)
	{
		// Deactivate last object
		if (CurrentInteractionTarget != null)
		{
			CurrentInteractionTarget.OnBecomeInactive();
		}

		CurrentInteractionTarget = aInteractable;

		// Activate new object
		if (CurrentInteractionTarget != null)
		{
			CurrentInteractionTarget.OnBecomeActive();
		}
	}

	/// <summary>
	/// Setting the same target again is a no-op, which keeps OnBecomeActive from firing every
	/// frame.
	/// </summary>
	void EnableInteraction(RNRInteractableObject aInteractable)
	{
		if (CurrentInteractionTarget == aInteractable)
			return;

		SetInteractionTarget(aInteractable);
		return;
	}

	/// <summary>
	/// Only clears the target if it is the given object; rejecting any other candidate leaves the
	/// current target alone.
	/// </summary>
	void DisableInteraction(RNRInteractableObject aInteractable)
	{
		if (CurrentInteractionTarget == aInteractable)
		{
			SetInteractionTarget(null);
		}
	}

	/// <summary>
	/// Needs GlobalData.Player non-null, which Update ensures before sorting. Objects without an
	/// InteractionPoint sort last.
	/// </summary>
	static int CompareDistanceToPlayer(RNRInteractableObject a, RNRInteractableObject b)
	{
		float aDist = a.InteractionPoint == null ? float.MaxValue : Vector2.Distance(a.InteractionPoint.position, GlobalData.Player.VisualCenter.position);
		float bDist = b.InteractionPoint == null ? float.MaxValue : Vector2.Distance(b.InteractionPoint.position, GlobalData.Player.VisualCenter.position);

		return aDist.CompareTo(bDist);
	}

	public void BeginInteraction()
	{
		if (CurrentInteractionTarget == null || CurrentInteractionTarget.IsInteractable == false)
			return;

		CurrentInteractionTarget.OnInteractionBegin();
		_isInteracting = true;
	}

	public void UpdateInteraction()
	{
		if (CurrentInteractionTarget == null || _isInteracting == false)
			return;

		CurrentInteractionTarget.OnInteractionUpdate();
	}

	public void EndInteraction()
	{
		_isInteracting = false;

		if (CurrentInteractionTarget == null)
			return;

		CurrentInteractionTarget.OnInteractionEnd();
	}

	/// <summary>
	/// Bypasses range, facing and blocking checks and skips OnBecomeInactive/OnBecomeActive; it
	/// still does nothing if the object is not interactable.
	/// </summary>
	public void ForceBeginInteraction(RNRInteractableObject aInteractable)
	{
		CurrentInteractionTarget = aInteractable;
		BeginInteraction();
	}
}
