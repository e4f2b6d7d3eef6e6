using UnityEngine;

public class RNRTreeSway : MonoBehaviour {
	
	private Vector3 _basePosition = Vector3.zero;
	
	public Transform TreeTop;
	
	private float _swayTimer = 0;
	public float BaseXRotation = 0;
	public float BaseYRotation = 0;
	public float BaseZRotation = 0;
	
	public float SwayMagnitude = 10.0f;		// Max Z rotation
	public float SwayDistance = 3;			// Max local movement	
	public float MaxSwaySpeed = 3;

	// Use this for initialization
	void Start () {
		_basePosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// The sine is read before the timer moves, and the step is a new random fraction each
		// frame, giving an uneven sway.
		float zRot = Mathf.Sin( _swayTimer)*SwayMagnitude;
		
		_swayTimer += Time.deltaTime*Random.Range(0,MaxSwaySpeed);
		TreeTop.rotation = Quaternion.Euler(
			BaseXRotation,
			BaseYRotation,
			zRot - BaseZRotation);
		
		// The offset scales with the rotation in degrees, so magnitude 10 and distance 3 can shift
		// it up to 30 units.
		TreeTop.position = _basePosition - new Vector3(zRot*SwayDistance,0,0);
	}
}
