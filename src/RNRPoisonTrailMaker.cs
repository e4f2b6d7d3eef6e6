/*
 * Drops a trail of cloud prefabs, spawning one whenever the spawn point is more than CloudRadius
 * from the last cloud in x and y, or when there is no last cloud. Each cloud gets a projectile
 * layer, registers with the play area and rotating room, and expires after CloudActiveLength.
 * Unless IsInfiniteSpawn is set, the component removes itself after the count given to
 * BeginPoisonTrail.
 */
using UnityEngine;

public class RNRPoisonTrailMaker : MonoBehaviour {
	
	public GameObject CloudPrefab;
	public float CloudRadius = 0.25f;
	private int _cloudSpawns;
	private Transform _lastSpawn;
	public bool IsPlayerSpawned = true;
	public float CloudActiveLength = 5;
	public bool IsInfiniteSpawn;
	public bool IsAlignWithPrevious;
	private int _playerProjectileLayer = 15;
	private int _enemyProjectileLayer = 19;
	private Transform _spawnOrigin;
	private Vector3 _spawnOffset = Vector3.zero;
	
	public Vector3 SpawnPosition
	{
		get
		{
			return _spawnOrigin.position + _spawnOffset;
		}
	}
	
	private void Start()
	{
		// Keeps an origin set by BeginPoisonTrail before Start ran.
		if(_spawnOrigin == null)
		{
			_spawnOrigin = transform;
		}
	}
	
	public void BeginPoisonTrail(int aCloudCount, GameObject aCloudPrefab, Transform aSpawnOrigin, Vector3 aSpawnOffset, float aSpawnRadius)
	{
		_cloudSpawns = aCloudCount;
		CloudPrefab = aCloudPrefab;
		_spawnOrigin = aSpawnOrigin;
		_spawnOffset = aSpawnOffset;
		CloudRadius = aSpawnRadius;
	}
	
	private void Update()
	{
		// _lastSpawn compares null once its cloud is destroyed after CloudActiveLength, so a fresh
		// cloud appears then even without movement.
		if(_lastSpawn == null || Vector2.Distance((Vector2)SpawnPosition, (Vector2)_lastSpawn.position) > CloudRadius)
		{
			SpawnPoisonCloud();
		}
	}
	
	private void SpawnPoisonCloud()
	{
		GameObject vPoisonCloud = (GameObject)Instantiate(CloudPrefab, SpawnPosition, Quaternion.identity);
		vPoisonCloud.layer = IsPlayerSpawned ? _playerProjectileLayer : _enemyProjectileLayer;
		RNRPlayArea.AddSecondaryObject(vPoisonCloud);
		
		if(RNRRotatingRoomManager.Instance != null)
		{
			RNRRotatingRoomManager.Instance.AddDynamicObject(vPoisonCloud);	
		}
		
		if(CloudActiveLength > 0)
		{
			Destroy(vPoisonCloud, CloudActiveLength);
		}
		
		if(IsAlignWithPrevious && _lastSpawn != null)
		{
			vPoisonCloud.transform.rotation = RNRHelper.GetZRotation(_lastSpawn.position - vPoisonCloud.transform.position);
		}
		
		_lastSpawn = vPoisonCloud.transform;
		
		if(!IsInfiniteSpawn)
		{
			_cloudSpawns--;
			
			// BeginPoisonTrail(3, ...) yields three clouds; without it the count starts at zero
			// and the first cloud ends the trail. Destroy(this) removes only this component.
			if(_cloudSpawns <= 0)
			{
				RNRPlayer vPlayer = GetComponent<RNRPlayer>();
				if(vPlayer != null)
				{
					GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_RottenToe");
				}
				
				Destroy(this);
			}
		}
	}
}
