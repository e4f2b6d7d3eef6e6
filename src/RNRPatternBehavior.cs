/*
 * Pattern behaviours run in ascending PatternIndex order in the handler's loop.
 */
using UnityEngine;

public class RNRPatternBehavior : RNRAIBehavior
{
	public int PatternIndex;
}
