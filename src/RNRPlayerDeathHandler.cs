/*
 * Runs the player's death, revive and zone teleport sequences from the player health events. On
 * Killed, a usable Phoenix Feather pauses time and starts a revive counted in unscaled time in
 * Update. Otherwise, non-player actors are stunned, projectiles are killed and the death animation
 * plays. When the death sequence completes, the screen fades to black, and a one-shot
 * DesiredFadeReached handler reloads the boss zone, resets to the checkpoint or reloads the zone.
 * Teleports reuse the stun-and-animate steps, then load a scene after a delay.
 */
using System.Collections;
using UnityEngine;

public class RNRPlayerDeathHandler : MonoBehaviour
{
    public RNRPlayer Player;
    public exSprite Legs;
    public GameObject ReviveParticle;
    public Vector3 ReviveParticleOffset = Vector3.zero;
    public float ReviveSequenceLength = 1.5f;
    public string ZoneTeleportAnim = string.Empty;
    public float TeleportZoneDelay = 1.5f;
    public float ShadowDisappearDelay = 1f;
    private bool _isReviving;
    private float _reviveTimer;
    private bool _isPlayerDying;
    private Collider _collider;
    public bool IsPlayerDying { get { return _isPlayerDying; } }

    private void Awake()
    {
        // The collider is cached so Update can keep it disabled while the player is dying.
        _collider = collider;
    }

    private void Start()
    {
        // Subscribing happens in Start, so Player and its health component must be assigned by
        // then.
        Player.HealthComponent.Killed += DetermineRevive;
        Player.HealthComponent.DeathSequenceComplete += CompleteDeathSequence;
    }

    #region Player Revive
    /// <summary>
    /// Escape UI, freeze and spawner are ended before choosing between revival and death, so both
    /// paths start from the same state.
    /// </summary>
    private void DetermineRevive()
    {
        RNRInventoryItem aPhoenixFeather = Player.Inventory.GetItem("Phoenix Feather");
        GlobalData.UIManager.EscapeUI.EndEscapeUI();
        Player.HealthComponent.EndFreeze();
        GlobalData.Player.EndSpawner();

        if (aPhoenixFeather != null && aPhoenixFeather.CanBeUsed())
        {
            BeginRevival(aPhoenixFeather);
        }
        else
        {//straight death
            RNRFreezeEffect[] aFreezes = (RNRFreezeEffect[])FindObjectsOfType(typeof(RNRFreezeEffect));
            foreach (RNRFreezeEffect aActor in aFreezes)
            {
                if (aActor.CompareTag("Player"))
                    continue;

                aActor.StunActor();
            }

            for (int i = 0; i < RNRProjectile.Projectiles.Count; i++)
            {
                RNRProjectile aProjectile = RNRProjectile.Projectiles[i];

                if (aProjectile != null)
                    aProjectile.KillProjectile();
            }

            Legs.gameObject.SetActive(false);
            _isPlayerDying = true;
            Player.SpriteAnimation.Play(Player.HealthComponent.DeathAnim);

            StartCoroutine("DisableShadowAfterDelay");
        }

        // Re-enabled on both paths. While dying, Update turns it off again on the next frame.
        collider.enabled = true;
    }

    private IEnumerator DisableShadowAfterDelay()
    {
        yield return new WaitForSeconds(ShadowDisappearDelay);
        GlobalData.Player.HealthComponent.Shadow.GetComponent<RNRSpriteFader>().FadeSpriteOut();
    }

    private void BeginRevival(RNRInventoryItem aPhoenixFeather)
    {
        _isReviving = true;
        // Scaled time stops, so the revive timer advances with GameTimer.DeltaTimeUnscaled instead
        // of Time.deltaTime.
        Time.timeScale = 0;
        Player.HealthComponent.StopAllCoroutines();
        RNRGameManager.PreventInput();
        _reviveTimer = 0f;
        // Consumes one feather for this revive.
        aPhoenixFeather.Count--;

        if (ReviveParticle != null)
            Instantiate(ReviveParticle, Player.VisualCenter.position + ReviveParticleOffset, ReviveParticle.transform.rotation);
    }

    private void CompleteRevival()
    {
        Time.timeScale = 1;
        _isReviving = false;
        INVPhoenixFeather aPhoenixFeather = Player.Inventory.GetItem("Phoenix Feather") as INVPhoenixFeather;
        aPhoenixFeather.OnItemBegan();
        // Revival refills the freeze meter to its maximum.
        Player.HealthComponent.FreezeHP = Player.HealthComponent.MaxFreezeHP;
        RNRGameManager.ResumeInput();
        GlobalData.Player.Actor.EnableMotor(true);
        GlobalData.Player.TargetHandler.ReEnableTageting();
    }
    #endregion

    #region Player Death

    private void Update()
    {
        if (_isPlayerDying)
        {
            if (_collider != null && _collider.enabled)
                _collider.enabled = false;
        }

        if (!_isReviving)
            return;

        // With a length of 1.5, the revive completes on the first frame after more than 1.5
        // unscaled seconds.
        if (_reviveTimer > ReviveSequenceLength)
        {
            CompleteRevival();
            return;
        }

        _reviveTimer += GameTimer.DeltaTimeUnscaled;
    }

    private void CompleteDeathSequence()
    {
        // Boss levels take priority, then a level with a respawn point. Any other case reloads the
        // current zone.
        if (RNRLevelData.ActiveLevelData != null && RNRLevelData.ActiveLevelData.IsBossLevel)
        {
            RNRGameManager.BeginFade(Color.black, 1, true);
            // The handler runs once the fade finishes and unsubscribes itself, so a later fade
            // does not repeat it.
            GlobalData.UIManager.DesiredFadeReached += ReloadBossZone;
        }
        else if (RNRLevelData.ActiveLevelData != null && RNRLevelData.ActiveLevelData.CheckpointHandler != null
            && RNRLevelData.ActiveLevelData.CheckpointHandler.RespawnPoint != null)
        {//respawn
            RNRGameManager.BeginFade(Color.black, 1, true);
            GlobalData.UIManager.DesiredFadeReached += ResetToCheckpoint;
        }
        else
        {//reload scene
            RNRGameManager.BeginFade(Color.black, 1, true);
            GlobalData.UIManager.DesiredFadeReached += LoadLastSave;
        }

        GlobalData.UIManager.StatusEffectsUI.ClearStatusIcons();
    }

    private void ReloadBossZone()
    {
        GlobalData.UIManager.DesiredFadeReached -= ReloadBossZone;
        RNRGameManager.ReloadBossZone();
    }

    private void LoadLastSave()
    {
        GlobalData.UIManager.DesiredFadeReached -= LoadLastSave;
        RNRGameManager.ReloadCurrentZone();
    }

    /// <summary>
    /// Undoes the death state: legs, shadow, health and sprite are restored and the teleport
    /// animation plays. Stuns placed on other actors are ended, and the screen fades back in.
    /// </summary>
    private void ResetToCheckpoint()
    {
        GlobalData.UIManager.DesiredFadeReached -= ResetToCheckpoint;
        _isPlayerDying = false;
        Legs.gameObject.SetActive(true);
        GlobalData.Player.HealthComponent.Shadow.GetComponent<RNRSpriteFader>().FadeSpriteIn();
        GlobalData.Player.HealDamage(GlobalData.Player.MaxHealth);
        GlobalData.Player.HealMana(GlobalData.Player.MaxHealth);
        GlobalData.Player.SpriteAnimation.GetComponent<exSprite>().enabled = true;
        GlobalData.Player.SetAnimationState("Teleport");

        RNRLevelData.ActiveLevelData.CheckpointHandler.ResetToActiveCheckpoint();
        RNRFreezeEffect[] aFreezes = (RNRFreezeEffect[])FindObjectsOfType(typeof(RNRFreezeEffect));

        foreach (RNRFreezeEffect aActor in aFreezes)
        {
            if (aActor.CompareTag("Player"))
                continue;

            if (aActor.IsStunned)
                aActor.EndStun();
        }

        GlobalData.Player.TargetHandler.ReEnableTageting();
        GlobalData.Player.EndSpawner();
        RNRGameManager.BeginFade(Color.black, 0f, true);
    }

    #endregion

    /// <summary>
    /// The "Player"-tagged freeze actor is skipped, so only other actors are stunned during the
    /// teleport animation.
    /// </summary>
    public void TeleportToZone(string aZoneName)
    {
        RNRFreezeEffect[] aFreezes = (RNRFreezeEffect[])FindObjectsOfType(typeof(RNRFreezeEffect));
        foreach (RNRFreezeEffect aActor in aFreezes)
        {
            if (aActor.tag == "Player")
                continue;

            aActor.StunActor();
        }

        Legs.gameObject.SetActive(false);
        Player.SpriteAnimation.Play(ZoneTeleportAnim);

        StartCoroutine("DisableShadowAfterDelay");
        StartCoroutine("LoadLevelAfterSeconds", aZoneName);
    }

    private IEnumerator LoadLevelAfterSeconds(string aZoneName)
    {
        float aTimer = 0;

        // Input is blocked on every frame of the wait. The timer uses scaled time, so it stops
        // advancing while timeScale is 0.
        while (aTimer < TeleportZoneDelay)
        {
            RNRGameManager.PreventInput();
            aTimer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // Zone teleports load with "Normal", while the merchant path below passes "Merchant".
        RNRGameManager.LoadLevel(aZoneName, "Normal");
    }

    public void TeleportToMerchant(string aZoneName)
    {
        RNRFreezeEffect[] aFreezes = (RNRFreezeEffect[])FindObjectsOfType(typeof(RNRFreezeEffect));
        foreach (RNRFreezeEffect aActor in aFreezes)
        {
            if (aActor.tag == "Player")
                continue;

            aActor.StunActor();
        }

        Legs.gameObject.SetActive(false);
        Player.SpriteAnimation.Play(ZoneTeleportAnim);

        StartCoroutine("DisableShadowAfterDelay");
        StartCoroutine("LoadMerchantAfterSeconds", aZoneName);
    }

    private IEnumerator LoadMerchantAfterSeconds(string aZoneName)
    {
        float aTimer = 0;

        while (aTimer < TeleportZoneDelay)
        {
            RNRGameManager.PreventInput();
            aTimer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        RNRGameManager.LoadLevel(aZoneName, "Merchant");
    }

}
