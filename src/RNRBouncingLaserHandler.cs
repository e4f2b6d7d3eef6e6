/*
 * Fires a travelling laser from the object's own pose on Start, and each time BounceLaser finds a
 * hit it fires a reflected laser; every laser is parented to this handler. The handler destroys
 * itself after MaxLength seconds or MaxBounces bounces, first unparenting its lasers so they
 * outlive it.
 */
using UnityEngine;

public class RNRBouncingLaserHandler : MonoBehaviour {

	private float _timer;
	public GameObject TravellingLaserPrefab;
	public int MaxBounces = 3;
	public float MaxLength = 10f;
	private int _bounces;
	
	// Use this for initialization
	void Start () {
		_timer = 0f;
		_bounces = 0;
		FireLaser(transform.position, transform.rotation, null);
	}
	
	// Update is called once per frame
	void Update () {
		if(_timer > MaxLength)
		{
			DestroyHandler();
			return;
		}
		_timer += Time.deltaTime;
	}
	
	public bool BounceLaser(RNRTravellingLaser aLaser, Collider aContact)
	{
		bool isBouncing = false;
		RaycastHit raycastInfo;
		// The ray runs along the laser's right axis and only as far as aLaser.Length, so contacts
		// past that distance are not bounces.
		if(aContact.Raycast(new Ray(aLaser.transform.position, aLaser.transform.right), out raycastInfo, aLaser.Length))
		{
			// The new laser starts 0.01 units off the surface along the normal and ignores
			// collisions with the collider it hit, so it does not re-hit it at once.
			FireLaser(
				raycastInfo.point + raycastInfo.normal * 0.01f, 
				RNRHelper.GetZRotation(Vector3.Reflect(aLaser.transform.right, raycastInfo.normal)), 
				aContact.gameObject);
			isBouncing = true;
		}
		
		if(isBouncing)
		{
			_bounces++;
			if(_bounces >= MaxBounces)
			{
				DestroyHandler();
			}
		}
		return isBouncing;
	}
	
	private void FireLaser(Vector3 aPoint, Quaternion aRotation, GameObject aContact)
	{
		GameObject newLaser = (GameObject)Instantiate(TravellingLaserPrefab, aPoint, aRotation);
		newLaser.transform.parent = transform;
		if(aContact != null)
		{
			Physics.IgnoreCollision(newLaser.collider, aContact.collider);
		}
	}
	
	private void DestroyHandler()
	{
		// The loop runs backward because unparenting a child removes it from the indexed child
		// list.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			Transform child = transform.GetChild(i);
			child.parent = null;
		}
		Destroy(gameObject);
	}
}
