/*
 * Shoots BulletPrefab at the player from an offset spawn point on a fixed interval while the
 * player is within Proximity.
 */
using UnityEngine;

public class RNRProximityRangedAttack : MonoBehaviour 
{
	public RNRBulletSpawner Spawner;
	public GameObject BulletPrefab;
	public Vector3 SpawnOffset = Vector3.zero;
	public float AttackInterval = 0.5f;
	public float Proximity = 250.0f;
	
	private float _attackTimer = 0.0f;
	
	private void Start()
	{	
		// Starting above AttackInterval makes the first shot fire on the first frame the player is
		// in range.
		_attackTimer = AttackInterval * 2;
		Spawner.gameObject.SetActive(false);
	}
	
	private void Update () 
	{
		Vector3 dir = GlobalData.Player.VisualCenter.position - (transform.position + SpawnOffset);
		// Distance is measured in the XY plane.
		float dist = Vector2.Distance(GlobalData.Player.VisualCenter.position, transform.position + SpawnOffset);
		
		if(dist < Proximity)
		{
			if(_attackTimer > AttackInterval)
			{
				LaunchProjectile(dir);		
			}
			
			// The timer only advances while the player is in range.
			_attackTimer += Time.deltaTime;					
		}
	}
	
	private void LaunchProjectile(Vector3 aDirection)
	{
		Spawner.PlaySpawnAnim();
		
		Vector3 origin = transform.position + SpawnOffset;
		// The bullet is rotated about z to face the player's visual center from the spawn point.
		GameObject bullet = Instantiate(BulletPrefab, origin, RNRHelper.GetZRotation(GlobalData.Player.VisualCenter.position - origin)) as GameObject;
		
		_attackTimer = 0.0f;
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawSphere(transform.position + SpawnOffset, 0.1f);
	}
}
