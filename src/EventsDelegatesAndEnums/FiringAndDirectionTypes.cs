/*
 * Enumerations for projectile volleys, firing modes, movement alignment, controller presets,
 * eight-way and four-way directions, and knockback.
 */
using UnityEngine;
using EventsDelegatesAndEnums;

namespace EventsDelegatesAndEnums
{
	public enum VolleyType
	{
		/// <summary>
		/// Each Fan value after zero is its own power of two, as are the nonzero Alignment values.
		/// </summary>
		Straight			= 0,
		FanBurst			= 1,
		FanClockwise		= 2,
		FanCounterClockwise	= 4,
		FanRandom			= 8,
		FanOutsideIn		= 16,
		FanInsideOut		= 32,
	}

	public enum FiringMode
	{
		BurstInterval,
		BurstRandom,
		Animated,
	}

	public enum Alignment
	{
		Free		= 0,
		Cardinal	= 1,
		Horizontal	= 2,
		Vertical	= 4,
	}

	public enum ControlsPreset
	{
		None,
		Xbox360,
		PS3,
		Logitech,
	}

	public enum ComplexDirection
	{
		/// <summary>
		/// Listed counterclockwise starting at East, so East is 0 and South is 6.
		/// </summary>
		East,
		NorthEast,
		North,
		NorthWest,
		West,
		SouthWest,
		South,
		SouthEast
	}

	public enum CardinalDirection
	{
		East,
		North,
		West,
		South
	}

	public enum KnockbackType
	{
		PositionRelative,
		RotationParallel,
		RotationPerpendicular,
	}
}
