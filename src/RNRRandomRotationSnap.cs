/*
 * Snaps the Z rotation to a random angle between MinRotation and MaxRotation at start. It snaps
 * again each time a countdown of the named animation's length runs out.
 */
using UnityEngine;

public class RNRRandomRotationSnap : MonoBehaviour {
	
	public float MinRotation;
	public float MaxRotation;
	public string AnimName;
	
	private Animation thisAnimation;
	private float animationLength;
	
	// Use this for initialization
	void Start () {
		
		transform.rotation = Quaternion.Euler(0,0,Random.Range(MinRotation,MaxRotation));
		thisAnimation = GetComponent<Animation>();
		animationLength = thisAnimation[AnimName].length;
	}
	
	// Update is called once per frame
	void Update () {
		animationLength -= Time.deltaTime;
		
		// Any overshoot below zero is discarded, because the countdown resets to the full clip
		// length rather than adding to the remainder.
		if(animationLength <= 0)
		{
			transform.rotation = Quaternion.Euler(0,0,Random.Range(MinRotation,MaxRotation));
			animationLength = thisAnimation[AnimName].length;
		}
		
	}
}
