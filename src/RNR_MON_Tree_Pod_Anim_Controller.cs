/*
 * Controls a tree pod that opens and closes around a vulnerable window. OpenPod waits, then plays
 * a throb clip, and each UpdateThrobCount call replays the throb until ThrobCount is reached, then
 * plays the open clip. CompletePodOpen makes PodHealth damageable, makes the object targetable and
 * starts the launcher; ClosePod reverses that for a living pod. When this object's own health
 * reports Killed, the animation pauses, the collider is destroyed, launching ends, and the stump
 * frame appears after DeathSpriteDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RNR_MON_Tree_Pod_Anim_Controller : RNRAnimationController
{
	//-------------------------------------------------------------------------
    #region Instance Fields
    //-------------------------------------------------------------------------
    public RNRHealthComponent PodHealth = null;
    public RNRBulletHellLauncher Launcher = null;
    public RNRTreeGoddessPodToggleBehavior ToggleBehavior = null;
	//-------------------------------------------------------------------------
    public float DeathSpriteDelay = 1f;
    public int ThrobCount = 3;
	//-------------------------------------------------------------------------
	private int _throbs = 0;
	#endregion
	//-------------------------------------------------------------------------
	#region MonoBehavior Methods
    //-------------------------------------------------------------------------
    //INITIALIZATION
    public override void Start()
    {
        // The pod starts closed: PodHealth takes no damage and the object is made untargetable.
        PodHealth.CanBeDamaged = false;

        RNRHealthComponent health = GetComponent<RNRHealthComponent>();
        // Death is driven by this object's own RNRHealthComponent, which can be a different
        // component from PodHealth.
        health.Killed += DisplayDeathSprite;

        // SendMessage calls MakeTargetable on every script on this GameObject that defines it.
        SendMessage("MakeTargetable", false);
	}
	//-------------------------------------------------------------------------
    private void DisplayDeathSprite()
	{
		Sprite.spanim.Pause();
        // Removes the collider component entirely, so nothing collides with the dead pod.
        Destroy(collider);
		Launcher.EndLaunch();
		// Started by name; the stump frame appears after DeathSpriteDelay seconds.
		StartCoroutine("HideSpriteAfterDelay");
	}
	//-------------------------------------------------------------------------
    private IEnumerator HideSpriteAfterDelay()
	{
		yield return new WaitForSeconds(DeathSpriteDelay);
		Sprite.SetSprite(Sprite.atlas, Sprite.atlas.GetIndexByName("TREE_BudStump"), false);
	}
	//-------------------------------------------------------------------------
    public void OpenPod(float aDelay)
	{
		StartCoroutine("OpenPodAfterDelay", aDelay);
	}
	//-------------------------------------------------------------------------
    private IEnumerator OpenPodAfterDelay(float aSeconds)
	{
		yield return new WaitForSeconds(aSeconds);
		// Resetting the count makes each opening play the full ThrobCount throbs.
		_throbs = 0;
		Sprite.spanim.Play("TREE_Bud_Throb");
	}
	//-------------------------------------------------------------------------
    public void ClosePod()
	{
        // A dead pod is left as it is, so closing cannot replace its death state.
        if (!PodHealth.IsAlive)
        {
            return;
        }

        PodHealth.CanBeDamaged = false;
        SendMessage("MakeTargetable", false);
        Sprite.spanim.Play("TREE_BUD_Close");

		// Launcher is not null-checked in ClosePod and must be assigned here.
		if(Launcher.IsFiring)
		{
			Launcher.EndLaunch();
		}
	}
	//-------------------------------------------------------------------------
    public void CompletePodOpen()
	{
		PodHealth.CanBeDamaged = true;
		SendMessage("MakeTargetable", true);

		// Launcher is optional here, unlike in ClosePod and DisplayDeathSprite.
		if(Launcher != null)
		{
			Launcher.BeginLaunch();
		}
	}
	//-------------------------------------------------------------------------
    public void UpdateThrobCount()
	{
		// With ThrobCount 3, the first two calls replay the throb and the third plays the open
		// clip; any further calls play the open clip again.
		_throbs++;
		
		if(_throbs >= ThrobCount)
		{
			Sprite.spanim.Play("TREE_Bud_Open");
		}
		else
		{
			Sprite.spanim.Play("TREE_Bud_Throb");
		}
	}
	#endregion
	//-------------------------------------------------------------------------

}
