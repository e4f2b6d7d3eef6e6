/*
 * Placed item that relies entirely on the default placement.
 */
using UnityEngine;

[System.Serializable]
public class INVVortexBomb : INVPlacedEquipment 
{
	public INVVortexBomb ()
	{

	}
}
