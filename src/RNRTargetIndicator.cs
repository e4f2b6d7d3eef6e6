/*
 * Floats an indicator sprite over the current target in UI-camera space with a vertical sine bob.
 * SetToTransform or AssignTarget picks the target, and Update hides the sprite whenever the target
 * is null.
 */
using UnityEngine;

public class RNRTargetIndicator : MonoBehaviour
{
    public Camera UICamera = null;
	public exSprite Sprite = null;
	public RNRTargetable Target = null;
	
	private float _timeOnTarget = 0.0f;
    public float BobSpeed = 6.0f;
    public float BobMagnitude = 0.5f;
	
	private void Start()
	{
		Sprite.enabled = false;
	}
	
	public void AssignTarget()
	{
		SetToTransform(GlobalData.Player.TargetHandler.CurrentTarget);
	}
	
	private void Update()
	{
		if(Target == null)
		{
			SetToTransform(null);
			return;
		}
		
		if(Sprite.enabled == false)
		{
			Sprite.enabled = true;
		}
		
		// The world point goes to the game camera's viewport and then back out through the UI
		// camera, placing the indicator 5 units beyond the UI camera's z.
		Vector3 convertedPoint = GlobalData.GameCamera.Camera.WorldToViewportPoint(Target.ArrowLocation);
		convertedPoint = UICamera.ViewportToWorldPoint(convertedPoint);
		// The phase advances BobSpeed radians per second, so the default 6 gives about one bob per
		// second with amplitude BobMagnitude.
		convertedPoint.y += Mathf.Sin(_timeOnTarget)*BobMagnitude;
		convertedPoint.z = UICamera.transform.position.z + 5.0f;
		transform.position = convertedPoint;
		_timeOnTarget += Time.deltaTime*BobSpeed;
	}
	
	public void SetToTransform(RNRTargetable aTargetable)
	{
		if(aTargetable != null)
		{
			transform.position = aTargetable.ArrowLocation;
			Target = aTargetable;
			// Restarts the bob phase for each newly assigned target.
			_timeOnTarget = 0.0f;
				Sprite.enabled = true;
		}
		else
		{
			Sprite.enabled = false;
			Target = null;
		}
	}
}
