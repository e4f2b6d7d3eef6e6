/*
 * After StartDelay, spawns a bullet every SpawnInterval seconds on a circle of SpawnRadius around
 * Origin. Each bullet is aimed at the centre, and Origin's position at spawn time is set as its
 * move target so it flies inward.
 */
using UnityEngine;

public class RNRBulletSucker : MonoBehaviour {

	public GameObject BulletPrefab;
	public Transform Origin;
	private float _timer;
	private int _shotsFired;
	public float SpawnInterval = 0.5f;
	public float SpawnRadius = 5f;
	public float StartDelay = 2f;
	
	// Use this for initialization
	void Start () {
		if(Origin == null)
		{
			Origin = transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Shot n fires once the timer passes StartDelay plus n intervals. For example, 2 + 0.5n
		// gives shots at 2, 2.5, 3 and so on.
		if(_timer > StartDelay +  SpawnInterval * _shotsFired)
		{
			FireBullet();
		}
		_timer += Time.deltaTime;
	}
	
	private void FireBullet()
	{
		// Normalizing puts the point on the rim of the circle rather than inside it, and the
		// offset's z is 0.
		Vector3 offset = UnityEngine.Random.insideUnitCircle.normalized * SpawnRadius;
		Vector3 spawnPosition = Origin.position + offset;
		GameObject newBullet = (GameObject)Instantiate(BulletPrefab, spawnPosition, RNRHelper.GetZRotation(Origin.position - spawnPosition));
		RNRProjectile projectile = newBullet.GetComponent<RNRProjectile>();
		projectile.MoveTarget = Origin.position;
		_shotsFired++;
	}
}
