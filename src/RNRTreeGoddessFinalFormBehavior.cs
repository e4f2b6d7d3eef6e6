/*
 * Plays the tree boss's final-form intro, then opens the fight. Each start runs a coroutine that
 * makes the boss camera follow the boss if one exists, waits, plays the leaf mask animation, and
 * waits again. The coroutine then binds the boss health bar, allows damage, starts the bullet
 * launcher and makes the boss targetable. The boss is untargetable from Start until then, and the
 * launcher stops when the health component reports the boss killed.
 */
using System.Collections;
using UnityEngine;

public class RNRTreeGoddessFinalFormBehavior : RNRActivateBehavior 
{
	public exSpriteAnimation LeafMask;
    public string LeafMaskOpen = string.Empty;
    public float LeafMaskOpenDelay = 1;

    public RNRBulletHellLauncher Launcher;
    public float LauncherStartDelay = 1;

    protected override void Start()
    {
		base.Start();

        BehaviorStarted += BeginFinalForm;
        Handler.GetComponent<RNRHealthComponent>().Killed += EndLauncher;

        Handler.Actor.MakeTargetable(false);
    }

    private void EndLauncher()
    {
        Launcher.EndLaunch();
    }

    private void BeginFinalForm(RNRAIBehavior aBehavior)
    {
        // Started by name, so renaming PlayFinalFormSequence breaks this call without a compile
        // error.
        StartCoroutine("PlayFinalFormSequence");
    }

    private IEnumerator PlayFinalFormSequence()
    {
        if (RNRBossCamera.Instance != null)
        {
            RNRBossCamera.Instance.BeginFollowBoss();
        }

        yield return new WaitForSeconds(LeafMaskOpenDelay);

        LeafMask.Play(LeafMaskOpen);

        yield return new WaitForSeconds(LauncherStartDelay);

        GlobalData.UIManager.BossHealthBar.SetBoss(Handler.Actor.HealthComponent);
        Handler.Actor.HealthComponent.CanBeDamaged = true;

        Launcher.BeginLaunch();
        Handler.Actor.MakeTargetable(true);
    }

    public override bool Perform()
    {
        // Never completes; the fight continues until the boss is killed.
        return false;
    }
}
