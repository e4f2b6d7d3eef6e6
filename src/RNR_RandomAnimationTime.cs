using UnityEngine;

public class RNR_RandomAnimationTime : MonoBehaviour {

	public string animationName = "FX_TreeSway";
	
	// Use this for initialization
	void Start () {
	
		AnimationState anim = this.animation[animationName];
		
		// A random start point stops copies of the same animation from playing in step.
		anim.time = Random.Range(0,anim.length);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
