/*
 * Lets an object ride an RNRMovingPlatform by making the platform its parent and later restoring
 * the parent it had at Start. Setting IsGrounded to false detaches it, so an object in the air
 * stops following the platform.
 */
using UnityEngine;

public class RNRPlatformObject : MonoBehaviour
{
	private Transform _normalParent;
	private RNRMovingPlatform _currentPlatform;

	private bool _isGrounded = true;
	public bool IsGrounded
	{
		get { return _isGrounded; }
		set 
		{ 
			_isGrounded = value;

			if (!_isGrounded && Platform != null)
			{
				RemoveFromPlatform();
			}
		}
	}
	
	public bool IsOnPlatform
	{
		get { return _currentPlatform != null; }
	}

	public RNRMovingPlatform Platform
	{
		get { return _currentPlatform; }
	}

	private void Start()
	{
		_normalParent = transform.parent;
	}

	public void SetToPlatform(RNRMovingPlatform aPlatform)
	{
		transform.parent = aPlatform.transform;
		_currentPlatform = aPlatform;
	}

	public void RemoveFromPlatform()
	{
		transform.parent = _normalParent;
		_currentPlatform = null;
	}
}
