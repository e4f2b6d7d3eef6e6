/*
 * Resizes a box collider each frame so it reaches along local right to the first obstruction. When
 * the player trigger reports an entry, it sends Message to Receiver.
 */
using UnityEngine;

public class RNRPlayerDetectTrigger : MonoBehaviour {

	public RNRAIBehaviorHandler Handler;
	
	
	private BoxCollider _boxCollider;
	public LayerMask ObstructionMask;
	public GameObject Receiver;
	public string Message;
	
	public float MaxDistance = 600;
	
	// Use this for initialization
	void Start () {
		_boxCollider = GetComponent<BoxCollider>();
		
		GetComponent<RNRPlayerTrigger>().PlayerEnter += DetectPlayer;
		
	}
	
	void DetectPlayer(){
		Receiver.SendMessage(Message);
	}
	
	// Update is called once per frame
	void Update () {	
	    
		RaycastHit ray;
		
		// The ray is cast along the object's right axis and only against ObstructionMask layers.
		// With no hit, the full MaxDistance is used.
		if(Physics.Raycast(transform.position, transform.right,out ray, MaxDistance, ObstructionMask.value))
		{
			SetLength((ray.point - transform.position).magnitude);
		}else
		{
			SetLength(MaxDistance);
		}
		
	}
	
	void SetLength(float aLength)
	{
		// The length is clamped between 1 and MaxDistance. A hit 4 units away gives size x 4 and
		// centre x 2, so the box starts at the origin and ends at the obstruction.
		aLength = Mathf.Clamp(aLength,1,MaxDistance);
		_boxCollider.size = new Vector3(aLength, _boxCollider.size.y,_boxCollider.size.z);
		_boxCollider.center = new Vector3(aLength / 2, 0,0);
	}
}
