/*
 * Stretches a box trigger along the object's right axis until it meets an obstruction, and sends
 * Message to Receiver when the player enters it.
 */
using UnityEngine;

public class RNRLOSTrigger : MonoBehaviour
{
	public LayerMask ObstructionMask;
	
	public GameObject Receiver;
	public string Message;
	
	public float MaxDistance = 600.0f;
	
	private BoxCollider _boxCollider;
	
	void Start ()
	{
		_boxCollider = GetComponent<BoxCollider>();
		GetComponent<RNRPlayerTrigger>().PlayerEnter += DetectPlayer;	
	}
	
	void DetectPlayer()
	{
		Receiver.SendMessage(Message);
	}
	
	void Update ()
	{
		RaycastHit rayHit;
		if (Physics.Raycast(transform.position, transform.right, out rayHit, MaxDistance, ObstructionMask.value))
		{
			SetLength((rayHit.point - transform.position).magnitude);
		}
		else
		{
			SetLength(MaxDistance);
		}
	}
	
	void SetLength(float aLength)
	{
		// Lengths are clamped to 1..MaxDistance; a hit 40 away gives size x 40 and centre x 20, so
		// the box runs from the origin to the hit.
		aLength = Mathf.Clamp(aLength, 1, MaxDistance);
		_boxCollider.size = new Vector3(aLength, _boxCollider.size.y, _boxCollider.size.z);
		_boxCollider.center = new Vector3(aLength/2.0f, 0, 0);
	}
}
