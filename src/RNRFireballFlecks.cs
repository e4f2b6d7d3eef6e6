/*
 * Trails a moving projectile with a fixed pool of fleck objects, alternating two prefabs, which
 * are created at Start and destroyed with it. While the projectile moves, every random interval
 * between the minimum and maximum, the next fleck in round-robin order is moved to the
 * projectile's position. Once the projectile stops, it may spawn two fireballs angled either side
 * of its heading, at most once.
 */
using UnityEngine;

public class RNRFireballFlecks : MonoBehaviour 
{
	public GameObject FleckOnePrefab;
	public GameObject FleckTwoPrefab;
	public GameObject FireballPrefab;
	public int FleckCount  = 5;
	public float MinPlacementInterval = 0.125f;
	public float MaxPlacementInterval = 0.25f;
	
	public float ProngAngle = 100.0f;
	
	public bool IsProngFireballs;
	private float _interval;
	private float _timer;
	private int   _index; 

	private bool  _prongFired;
	
	private GameObject[]  _flecks = new GameObject[0]; 
	
	private RNRProjectile _projectile; 
	
	public void Start()
	{
		// Start places the first fleck at once, so FleckCount needs to be at least 1.
		_flecks = new GameObject[FleckCount]; 
		
		_projectile = GetComponent<RNRProjectile>(); 
		
		for(int i = 0; i < _flecks.Length; i++)
		{
			GameObject prefab = ((i % 2) == 0) ? FleckOnePrefab : FleckTwoPrefab; 
			
			_flecks[i] = (GameObject)Instantiate(prefab, transform.position + Vector3.forward * 2.0f, transform.rotation); 
		}
		
		PlaceFleck(); 
	}
	
	private void ProngFireball()
	{
		_prongFired = true; 
		
		if(IsProngFireballs == false)
		{
			return; 
		}
		
		float angle = UnityHelper.Vector2ToAngle(transform.right); 
		
		// The spawn point sits behind the fireball along its right axis by the collider's radius
		// times its x scale.
		Vector3 pos = transform.position - transform.right * GetComponent<SphereCollider>().radius * transform.localScale.x; 
		
		// Headings are the fireball's angle plus and minus ProngAngle: facing 0 with ProngAngle
		// 100 gives 100 and -100 degrees.
		Instantiate(GlobalData.Instance.FireballPrefab, pos, 
			RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(angle + ProngAngle))); 
			
		Instantiate(GlobalData.Instance.FireballPrefab, pos, RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(angle - ProngAngle))); 
	}
	
	private void Update()
	{
		if(!_projectile.IsMoving)
		{
			// _prongFired is set even when prongs are off, so this runs once.
			if(!_prongFired) ProngFireball();
			
			return; 
		}
		
		if(_timer > _interval)
		{
			PlaceFleck(); 
		}
		
		_timer += Time.deltaTime; 
	}
	
	private void PlaceFleck()
	{
		_flecks[_index].transform.position = transform.position + Vector3.forward * 2.0f; 
		
		// With five flecks the index goes 0 through 4 and wraps, so the oldest placed fleck is
		// moved next.
		_index = (_index + 1) % _flecks.Length; 
		
		_timer = 0.0f; 
		_interval = Random.Range(MinPlacementInterval, MaxPlacementInterval); 
	}
	
	private void DestroyFlecks()
	{
		for(int i = 0; i < _flecks.Length; i++)
		{
			Destroy(_flecks[i]); 
		}
	}
	
	private void OnDestroy()
	{
		DestroyFlecks(); 
	}
}
