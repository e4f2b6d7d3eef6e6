/*
 * Adds a projectile attack to the turret: each shot spawns BulletPrefab at the muzzle, rotated
 * about z to face the target, before the base shot bookkeeping runs.
 */
using UnityEngine;

public class RNRAbilityTurretFire : RNRAbilityTurret 
{
	public GameObject BulletPrefab;
	
	protected override void FireTurret(RNRActor aPrimaryTarget)
	{
		Instantiate(BulletPrefab, BulletOrigin.position, RNRHelper.GetZRotation(aPrimaryTarget.TargetPoint.position - BulletOrigin.position));		
		base.FireTurret(aPrimaryTarget);
	}
}
