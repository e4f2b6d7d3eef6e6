/*
 * Eases the object toward the point given to Setup and, the first time it comes within
 * ReachedDistance in the XY plane, starts the linked launcher and schedules its own destruction.
 */
using UnityEngine;

public class RNRBouncingBetty : MonoBehaviour {
	
	Transform _transform;
	Vector3 _endPoint = Vector3.zero;
	public float Speed = 2f;
	public float ReachedDistance = 0.1f;
	public RNRBulletHellLauncher Launcher;
	private bool _launcherStarted;
	public float DestroyDelay = 5f;
	
	// Use this for initialization
	void Start () {
		_transform = transform;
		_launcherStarted = false;
	}
	
	public void Setup(Vector3 aEndPoint)
	{
		_endPoint = aEndPoint;	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!_launcherStarted && Vector2.Distance(_transform.position, _endPoint) < ReachedDistance)
		{
			Launcher.BeginLaunch();
			_launcherStarted = true;
			Destroy(gameObject, DestroyDelay);
		}
		// Lerp moves a fixed fraction of the remaining gap each frame. For example, Speed 2 at
		// 0.02s frames covers 4% of the gap per frame.
		_transform.position = Vector3.Lerp(_transform.position, _endPoint, Time.deltaTime * Speed);
	}
}
