/*
 * Placed item that uses the default placement unchanged.
 */
using UnityEngine;

[System.Serializable]
public class INVRobotParts : INVPlacedEquipment 
{
	public INVRobotParts ()
	{

	}

	public override void SetupItemValues ()
	{
		base.SetupItemValues ();
	}
}
