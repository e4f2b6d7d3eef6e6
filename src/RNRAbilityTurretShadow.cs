/*
 * Aims a spike wave at the chosen target by rotating it about z toward the target point, fires it,
 * then runs the base shot bookkeeping.
 */
using UnityEngine;

public class RNRAbilityTurretShadow : RNRAbilityTurret 
{
	public RNRSpikeWave SpikeWave;
	
	protected override void FireTurret(RNRActor aPrimaryTarget)
	{
		SpikeWave.transform.rotation = RNRHelper.GetZRotation(aPrimaryTarget.TargetPoint.position - SpikeWave.transform.position);
		SpikeWave.FireSpikeWave();	
		base.FireTurret(aPrimaryTarget);
	}
}
