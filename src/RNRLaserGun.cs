/*
 * Cycles through a set of origins while active, one per fixed interval, with the interval chosen
 * at random between MinFireInterval and MaxFireInterval. ActivateLaserGun and DeactivateLaserGun
 * switch it on and off. It also switches off when its health component raises Killed.
 */
using UnityEngine;

public class RNRLaserGun : MonoBehaviour 
{
	public GameObject LaserPrefab;
	public float MinFireInterval = 0.25f;
	public float MaxFireInterval = 0.25f;
	public float LaserSpeed = 6.0f;
	public float LaserWidth = 0.25f;
	public float LaserLength = 3.0f;
	public float LaserContactRadius = 1.5f;
	public bool IsActive = false;
	public bool IsFireAtPlayer;
	public Transform[] LaserOrigins = new Transform[0];
	
	private float _fireTimer = 0.0f;
	private float _fireInterval = 0.0f;
	private int _originIndex = 0;
	
	void Start ()
	{
		_fireTimer = 0.0f;
		// The interval is drawn only here and in ActivateLaserGun, so consecutive shots keep the
		// same spacing.
		_fireInterval = Random.Range(MinFireInterval, MaxFireInterval);
		
		RNRHealthComponent healthComponent = GetComponent<RNRHealthComponent>();
		
		if(healthComponent != null)
		{
			healthComponent.Killed += DeactivateLaserGun;
		}
	}
	
	void Update () 
	{
		if(!IsActive) return;
		
		if(_fireTimer > _fireInterval)
		{
			FireLaser();	
		}
		
		_fireTimer += Time.deltaTime;
	}
	
	private void FireLaser()
	{
		Transform origin = LaserOrigins[_originIndex];		
		// Aims at the player's visual center when IsFireAtPlayer is set, otherwise along the
		// origin's local right.
		Vector3 dir = IsFireAtPlayer ? GlobalData.Player.VisualCenter.position - origin.position : origin.right;
			
		_fireTimer = 0.0f;
		// Cycles through the origins: with three of them, shots come from 0, 1, 2, then 0 again.
		_originIndex = (_originIndex + 1) % LaserOrigins.Length;
	}
	
	[RNRMessengable]
	public void ActivateLaserGun()
	{
		IsActive = true;
		_fireTimer = 0.0f;
		_fireInterval = Random.Range(MinFireInterval, MaxFireInterval);
	}
	
	[RNRMessengable]
	public void DeactivateLaserGun()
	{
		IsActive = false;
	}
}
