/*
 * Instantiates each ObjectList entry at this transform after the delay at the same index in
 * Timers. It then destroys itself once the longest delay plus DeathDelay has passed.
 */
using UnityEngine;
using System.Collections;

public class RNRTimedListActivate : MonoBehaviour {
	
	public GameObject[] ObjectList;
	public float[] Timers;
	public float DeathDelay;
	
	private float DeathTimer;
	
	// Use this for initialization
	void Start () {
	
		DeathTimer = Mathf.Max(Timers) + DeathDelay;
		
		for(int i = 0; i < ObjectList.Length; i++)
		{
			// Each object gets its own coroutine, so the delays run in parallel rather than one
			// after another.
			StartCoroutine(SpawnObjectList(i));
		}
		
		Destroy(this.gameObject,DeathTimer);
	}
	
	
	IEnumerator SpawnObjectList(int Aindex)
	{
		
		yield return new WaitForSeconds(Timers[Aindex]);
		Instantiate(ObjectList[Aindex],transform.position,transform.rotation);
	}
}
