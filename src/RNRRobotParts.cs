/*
 * Reacts to damage by element: shadow spawns a timed gas cloud, fire a ring of shrapnel, light a
 * lightning crawler, and other types nothing. When its health component reports a kill, the
 * GameObject is destroyed.
 */
using UnityEngine;

public class RNRRobotParts : MonoBehaviour {
	
	public GameObject ShrapnelPrefab;
	public GameObject GasCloudPrefab;
	public float GasCloudLength = 5;
	public GameObject LightningCrawler;
	private int _playerProjectileLayer = 15;
	
	private void Start () {
		RNRHealthComponent vHealth = GetComponent<RNRHealthComponent>();
		vHealth.DamageTaken += InteractWithDamage;
		vHealth.Killed += DestroyRobotParts;
	}
	
	private void DestroyRobotParts()
	{
		Destroy(gameObject);
	}
	
	private void InteractWithDamage(RNRDamageInfo aDamageInfo)
	{
		if(aDamageInfo.DamageType == EventsDelegatesAndEnums.DamageType.Shadow)
		{
			SpawnGasCloud();
		}
		else if(aDamageInfo.DamageType == EventsDelegatesAndEnums.DamageType.Fire)
		{
			SpawnShrapnel();
		}
		else if(aDamageInfo.DamageType == EventsDelegatesAndEnums.DamageType.Light)
		{
			SpawnLightningCrawler();
		}
	}
	
	private void SpawnShrapnel()
	{
		// One shrapnel per ComplexDirection value 0 through 7, each ignoring collisions with these
		// parts.
		for(int i = 0; i < 8; i++)
		{
			Quaternion vRotation = RNRHelper.GetZRotation(RNRHelper.ComplexDirectionToXYVector((EventsDelegatesAndEnums.ComplexDirection)i));
			GameObject vShrapnel = (GameObject)Instantiate(ShrapnelPrefab, transform.position, vRotation);
			Physics.IgnoreCollision(collider, vShrapnel.collider);
		}
	}
	
	private void SpawnGasCloud()
	{
		GameObject vGasCloud = (GameObject)Instantiate(GasCloudPrefab, transform.position, Quaternion.identity);
		Destroy(vGasCloud, GasCloudLength);
	}
	
	private void SpawnLightningCrawler()
	{
		// Random heading in the XY plane, on the player projectile layer and not colliding with
		// these parts.
		Quaternion vRotation = RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(Random.Range(0f, 360f)));
		GameObject vCrawler = (GameObject)Instantiate(LightningCrawler, transform.position, vRotation);
		vCrawler.layer = _playerProjectileLayer;
		Physics.IgnoreCollision(vCrawler.collider, collider);
	}
}
