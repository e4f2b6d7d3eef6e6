/*
 * Holds an index and a previous and next position for a block. Start does nothing.
 */
using System;
using UnityEngine;

public class RNRRotatingBlock : MonoBehaviour
{
	public int Index = 0;
	public Vector3 PreviousPosition = Vector3.zero;
	public Vector3 NextPosition = Vector3.zero;
	
	// Use this for initialization
	void Start ()
	{
	
	}
}
