/*
 * Plays one fixed Unity animation clip, named by the inspector string, when the method marked
 * RNRMessengableAttribute is called; Start caches the Animation component.
 */
using UnityEngine;

public class RNRCrystalDunPlayUnityAnim : MonoBehaviour {

    private Animation currentAnimation;
    public string DUN_CRYS_ColliderAnim_1_FirstSwitch = "DUN_CRYS_ColliderAnim_1_FirstSwitch";
    // Use this for initialization
	void Start () {
        currentAnimation = GetComponent<Animation>();
	}
	
	[RNRMessengableAttribute]
    public void Play_DUN_CRYS_ColliderAnim_1_FirstSwitch()
    {
        currentAnimation.Play(DUN_CRYS_ColliderAnim_1_FirstSwitch);
    }
}
