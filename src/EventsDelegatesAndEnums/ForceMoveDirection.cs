/*
 * Directions a forced move can take: one cardinal direction, or an east-west or north-south axis
 * pair.
 */
using UnityEngine;


namespace EventsDelegatesAndEnums
{
	public enum ForceMoveDirection
	{
		East,
		North,
		West,
		South,
		EastWest,
		NorthSouth,
	}
}
