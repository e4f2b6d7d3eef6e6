/*
 * Fires a chain of lightning from the turret through several nearby enemies, one arc per link, and
 * damages each one. FireTurret builds the chain with repeated GetClosestTarget searches starting
 * from the previous target, places the arcs, then hands off to the base shot logic. EndShot hides
 * every arc again until the next shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRAbilityTurretLightning : RNRAbilityTurret 
{
	public RNRLightningArc[] Arcs = new RNRLightningArc[0];
	public RNRContactDamage LightningDamage;
	
	protected override void Start()
	{	
		base.Start();
		
		for(int i = 0; i < Arcs.Length; i++)
		{
			Arcs[i].gameObject.SetActive(false);
		}
	}
	
	protected override void FireTurret(RNRActor aPrimaryTarget)
	{
		List<RNRActor> targets = new List<RNRActor>();
		RNRLightningInteractable interactable = aPrimaryTarget.GetComponent<RNRLightningInteractable>();
		
		// Returning before base.FireTurret leaves the turret idle with its timer past
		// ShotInterval, so it retries on the next frame.
		if(interactable != null && interactable.IsAttachable == false)
		{
			return;
		}
		
		targets.Add(aPrimaryTarget);
		Vector3 previousTargetPos = aPrimaryTarget.TargetPoint.position;
		
		// Starts at 1 because the primary target already takes the first arc, so at most one
		// target is gathered per arc. A non-attachable actor is left out without moving the chain
		// position.
		for(int i = 1; i < Arcs.Length; i++)
		{
			RNRActor target = GetClosestTarget(previousTargetPos, targets);			
			
			if(target != null)
			{				
				RNRLightningInteractable nextInteractable = target.GetComponent<RNRLightningInteractable>();
				
				if(nextInteractable == null || nextInteractable.IsAttachable)
				{
					targets.Add(target);					
					previousTargetPos = target.TargetPoint.position;
				}			
			}
			else
			{
				break;
			}
		}

		// Arcs start at the muzzle: arc 0 runs from the origin to the primary target, and each
		// later arc links consecutive targets.
		previousTargetPos = BulletOrigin.position;
		
		for(int i = 0; i < targets.Count; i++)
		{
			RNRActor target = targets[i];			
			RNRLightningArc arc = Arcs[i];
			arc.Place(previousTargetPos, target.TargetPoint.position - Vector3.forward);
			previousTargetPos = target.TargetPoint.position;
	
			LightningDamage.DamageObject(target.gameObject);
		}
		
		base.FireTurret(aPrimaryTarget);
	}	
	
	protected override void EndShot()
	{
		for(int i = 0; i < Arcs.Length; i++)
		{
			RNRLightningArc arc = Arcs[i];
			
			if(arc != null)
			{
				arc.gameObject.SetActive(false);
			}
		}
		
		base.EndShot();		
	}
}
