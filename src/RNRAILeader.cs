/*
 * Keeps a static list of living leaders: each adds itself on Awake and leaves when its health
 * component reports Killed or when it is destroyed, whichever comes first.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRAILeader : MonoBehaviour
{
	public static List<RNRAILeader> Leaders = new List<RNRAILeader>();
	
	public RNRActor Actor;
	
	public Transform VisualCenter
	{
		get
		{
			return Actor.VisualCenter;
		}
	}
	
	private RNRHealthComponent _health;
	
	public RNRHealthComponent Health
	{
		get { return _health; }
	}
	
	void Awake ()
	{
		Leaders.Add(this);
		_health = GetComponent<RNRHealthComponent>();
	}
	
	void Start ()
	{
		if (_health == null)
		{
			_health = GetComponent<RNRHealthComponent>();
		}
		
		if (_health != null)
		{
			_health.Killed += RemoveLeader;
		}
	}
	
	void OnDestroy ()
	{
		// Removing twice is harmless, since List.Remove then returns false and unsubscribing an
		// absent handler does nothing.
		if (_health != null)
		{
			RemoveLeader();
		}
		else
		{
			Leaders.Remove(this);
		}
	}
	
	private void RemoveLeader()
	{
		Leaders.Remove(this);
		_health.Killed -= RemoveLeader;
	}
}
