/*
 * Wanders in the XY plane by easing toward a random direction that changes at random intervals. It
 * also periodically spawns LightningCrawler objects at its position, each with a random z
 * rotation.
 */
using UnityEngine;

public class RNRLightningWalker : MonoBehaviour 
{
	public float Speed = 35.0f;
	public float MinMoveInterval = 0.5f;
	public float MaxMoveInterval = 2.5f;
	public GameObject LightningCrawler;	
	public float CrawlerSpawnInterval = 0.5f;
	
	private float _moveInterval = 0.0f;
	private float _moveTimer = 0.0f;
	private Vector3 _currentMoveDirection = Vector3.zero;
	private Vector3 _previousMoveDirection = Vector3.zero;
	private Vector3 _moveDirection = Vector3.zero;
	private float _crawlerTimer;
	
	void Start ()
	{
		DetermineMoveDirection();
		// Starting at a random point in the interval makes the first spawn come after a random
		// delay.
		_crawlerTimer = Random.Range(0, CrawlerSpawnInterval);
	}
	
	void Update () 
	{
		if(_moveTimer > _moveInterval)
		{
			DetermineMoveDirection();
		}
		
		// Each frame closes a deltaTime fraction of the gap, about 1.7 percent per frame at 60
		// frames per second.
		_moveDirection = Vector3.Lerp(_moveDirection, _currentMoveDirection, Time.deltaTime);
		transform.position += _moveDirection * Speed * Time.deltaTime;
		_moveTimer += Time.deltaTime;
		
		if(_crawlerTimer > CrawlerSpawnInterval)
		{
			Vector3 circleInside = Random.insideUnitCircle;
			Instantiate(LightningCrawler, transform.position, RNRHelper.GetZRotation(circleInside));
			_crawlerTimer = 0.0f;
		}

		_crawlerTimer += Time.deltaTime;
	}
	
	private void DetermineMoveDirection()
	{
		_previousMoveDirection = _currentMoveDirection;
		// The eased direction restarts from the previous target direction, not from its current
		// blended value.
		_moveDirection = _previousMoveDirection;
		// A point inside the unit sphere with z zeroed has a length of up to 1, so travel speed
		// varies between picks.
		_currentMoveDirection = Random.insideUnitSphere;
		_currentMoveDirection.z = 0.0f;
		_moveInterval = Random.Range(MinMoveInterval, MaxMoveInterval);
		_moveTimer = 0.0f;
	}
}
