/*
 * Holds a boss inactive and unable to take damage until ActivateBoss is called, then completes
 * after ActivateDelay seconds so BeginBossFight can run. BeginBossFight turns damage back on if
 * IsDisableHealthDamageOnExit is set, shows the boss health bar if IsSetHealthBar is set, and
 * plays the activation sound. Start forces this behavior active on the handler and hooks into the
 * health component's events. When IsFadeOnDeath is set, the Killed event starts a delayed fade
 * toward ScreenFadeColor, and DeathSequenceComplete fades the screen back. Each death handler
 * unsubscribes itself after its first call.
 */
using UnityEngine;
using System.Collections;

public class RNRBossActivateBehavior : RNRActivateBehavior
{
    #region Vars
    private bool  _isReady;
    private float _timer;

    public bool IsFadeOnDeath;

    public float ActivateDelay    = 0.5f;
    public bool  IsSetHealthBar   = true;
    public bool  IsDisableHealthDamageOnExit   = true;

    public float FadeDelay        = 1;
    public float FadeInSpeed      = 5;
    public float FadeOutSpeed     = 5;
    public Color ScreenFadeColor  = Color.white;

    private RNRHealthComponent _health;
    #endregion

    protected override void Start()
    {
        // BeginBossFight runs when Perform returns true and the behavior completes.
        BehaviorCompleted += BeginBossFight;

        Handler.ForceActivateBehavior<RNRBossActivateBehavior>();

        _isReady = false;
        _timer = 0;

        _health = Handler.GetComponent<RNRHealthComponent>();

        if (_health != null)
        {
            // Damage stays off from here until BeginBossFight. It is turned back on there only if
            // IsDisableHealthDamageOnExit is set.
            _health.CanBeDamaged = false;
            _health.Killed += RemoveHealthBar;
        }

        if (IsFadeOnDeath)
        {
            // FadeScreenOut starts the fade when the boss is killed, and FadeScreenIn reverses it
            // once the death sequence reports completion.
            _health.Killed += FadeScreenOut;
            _health.DeathSequenceComplete += FadeScreenIn;
        }
    }

    private void FadeScreenOut()
    {
        // The coroutine is started by its name, so this string must match the FadeAfterSeconds
        // method name.
        StartCoroutine("FadeAfterSeconds");

        _health.Killed -= FadeScreenOut;
    }

    private void RemoveHealthBar()
    {
        GlobalData.UIManager.BossHealthBar.SetBoss(null);
        _health.Killed -= RemoveHealthBar;
    }

    private IEnumerator FadeAfterSeconds()
    {
        yield return new WaitForSeconds(FadeDelay);

        // After FadeDelay seconds this fades toward a target of 1, and FadeScreenIn later fades
        // back toward 0.
        RNRGameManager.BeginFade(ScreenFadeColor, 1, true, FadeInSpeed);
    }

    private void FadeScreenIn()
    {
        RNRGameManager.BeginFade(ScreenFadeColor, 0, true, FadeOutSpeed);
        _health.DeathSequenceComplete -= FadeScreenIn;
    }

    private void BeginBossFight(RNRAIBehavior aBehavior)
    {
        if (_health != null && IsDisableHealthDamageOnExit)
        {
            _health.CanBeDamaged = true;
        }

        if (IsSetHealthBar)
        {
            GlobalData.UIManager.BossHealthBar.SetBoss(_health);
        }

        if (ActivateSound != null)
        {
            if (_soundFX != null)
            {
                _soundFX.PlaySFX(ActivateSound);
            }
            else
            {
                Debug.LogError(name + " does not have an RNRSoundFX component, please add one");
            }
        }
    }

    public override bool Perform()
    {
        if (_isReady)
        {
            // Time accumulates only after ActivateBoss. With ActivateDelay 0.5 at 60 frames per
            // second, true comes after roughly 31 frames because the comparison is strict.
            _timer += Time.deltaTime;

            return _timer > ActivateDelay;
        }

        return false;
    }

    [RNRMessengable]
    public void ActivateBoss()
    {
        // Sets the flag that lets Perform begin counting toward ActivateDelay.
        _isReady = true;
    }
}
