/*
 * Gathers public one-step actions for cutscenes: playing sprite animations and animation states,
 * granting achievements, items and souls, moving, showing or destroying objects, and toggling the
 * HUD, input and camera. Most act on the global player, UI manager, camera or save data reached
 * through GlobalData; others act on this object's components or on objects passed in. Methods that
 * look up a component on this object log an error when it is missing, while the _CS variants that
 * act on a passed object skip silently. Only the inspector fields spriteAnimation and SoulAmount
 * carry over between calls.
 */
using UnityEngine;

public class RNRCutsceneHelper : MonoBehaviour 
{
    /// <summary>
    /// Optional; when unset, _CUTSCENEPlaySpriteAnimAtFrame looks for an exSpriteAnimation on this
    /// object on every call.
    /// </summary>
    public exSpriteAnimation spriteAnimation;
    /// <summary>
    /// Amount that GiveSouls passes to GainSouls.
    /// </summary>
    public int SoulAmount;

    public void _CUTSCENEDisableStatusEffects()
    {
        if (GlobalData.Player != null)
        {
            GlobalData.Player.StatusEffects.EndStatusEffects();
        }
    }

    /// <summary>
    /// Starts the clip at frame index 0 through the overload that takes a frame.
    /// </summary>
    public void _CUTSCENEPlaySpriteAnim(string aAnimName)
    {
        _CUTSCENEPlaySpriteAnimAtFrame(aAnimName, 0);
    }
    
    public void _CUTSCENEPlaySpriteAnimAtFrame(string aAnimName, int aStartIndex)
    {
        // The assigned field takes priority over a component on this object; with neither, an
        // error is logged and nothing plays.
        if (spriteAnimation != null)
        {
            spriteAnimation.Play(aAnimName, aStartIndex);
        }
        else
        {
            exSpriteAnimation sprAnim = GetComponent<exSpriteAnimation>();
            if (sprAnim != null)
            {
                sprAnim.Play(aAnimName, aStartIndex);
            }
            else
            {
                Debug.LogError(name + " does not have an exSpriteAnimation component  or derivative attached!");
            }
        }
    }

    public void _CUTSCENESetAnimationState(string aStateName)
    {
        // Underscores become spaces, so a caller passing Run_Fast sets the state named Run Fast.
        aStateName = aStateName.Replace('_', ' ');

        RNRAnimationController sprAnim = GetComponent<RNRAnimationController>();
        if (sprAnim != null)
        {
            sprAnim.SetCurrentState(aStateName);
        }
        else
        {
            Debug.LogError(name + " does not have an RNRAnimationController or derivative attached!");
        }
    }

    public void _CUTSCENEDisplayPrompt( string aImage, string aText, GameObject aTarget, string aMessage ) {

        RNRGameManager.OpenDialogPrompt(aImage, aText, aTarget, aMessage);
    }

    public void _CUTSCENEGivePesticideAchievement()
    {
        RNRAchievementHandler.GiveAchievement( EventsDelegatesAndEnums.RNRAchievement.PESTICIDE );
    }

    public void _CUTSCENEGiveFreedomAchievement()
    {
        RNRAchievementHandler.GiveAchievement( EventsDelegatesAndEnums.RNRAchievement.FREEDOM );
    }

    public void _CUTSCENEGiveEndBringerAchievement()
    {
        RNRAchievementHandler.GiveAchievement( EventsDelegatesAndEnums.RNRAchievement.END_BRINGER );

        // END_BRINGER is always granted. CHAMPION_OF_LIGHT_AND_DARK also needs hard mode with
        // WasDifficultyChanged false, and SPEED_DEMON needs TimePlayed at or below SpeedDemonTime.
        // The two checks are independent, so one call can grant up to three achievements.
        if ( GlobalData.Instance.ActiveSaveData.IsHardMode && !GlobalData.Instance.ActiveSaveData.WasDifficultyChanged )
        {
            RNRAchievementHandler.GiveAchievement( EventsDelegatesAndEnums.RNRAchievement.CHAMPION_OF_LIGHT_AND_DARK );
        }
        
        if ( GlobalData.Instance.ActiveSaveData.TimePlayed <= RNRAchievementHandler.SpeedDemonTime )
        {
            RNRAchievementHandler.GiveAchievement( EventsDelegatesAndEnums.RNRAchievement.SPEED_DEMON );
        }
    }

    public void _CUTSCENEGiveBodyTraderAchievement()
    {
        RNRAchievementHandler.GiveAchievement( EventsDelegatesAndEnums.RNRAchievement.BODY_TRADER );
    }

    public void _CUTSCENEForceSetFacing(Vector3 aFacingVector)
    {
        // Logs an error instead of failing when this object has no RNRActor.
        RNRActor actor = GetComponent<RNRActor>();
        if (actor != null)
        {
            actor.ForceSetFacingDirection(aFacingVector);
        }
        else
        {
            Debug.LogError(name + " does not have an RNRActor Component or derivative attached!");
        }
    }

    public void _CUTSCENECameraFollowPlayer()
    {
        GlobalData.GameCamera.FollowPlayer();
    }

    public void _CUTSCENEDisableRenderer()
    {
        // Hides only this object's own Renderer; renderers on children keep drawing.
        gameObject.renderer.enabled = false;
    }

    public void _CUTSCENEGiveIce()
    {
        // Uses the two-argument AddItem, while _PLAYERGiveItem passes true as a third argument.
        GlobalData.Player.Inventory.AddItem("Ice Shot", 1);
    }

    public void _CUTSCENEGiveLightning()
    {
        GlobalData.Player.Inventory.AddItem("Lightning", 1);
    }

    public void _CUTSCENEResumeInput()
    {
        RNRGameManager.ResumeInput();
    }

    public void _PLAYERSetAnimState(string aStateName)
    {
        // Applies the same underscore-to-space replacement as _CUTSCENESetAnimationState before
        // handing the name to the player.
        aStateName = aStateName.Replace('_', ' ');
        GlobalData.Player.SetAnimationState(aStateName);
    }

    public void _PLAYERForceSetDirection(EventsDelegatesAndEnums.ComplexDirection aDirection)
    {
        // RNRHelper turns the enum direction into an XY facing vector before it is forced on the
        // player.
        GlobalData.Player.ForceSetFacingDirection(RNRHelper.ComplexDirectionToXYVector(aDirection));
    }

    public void _PLAYERPlayAnimation(string aAnimName)
    {
        GlobalData.Player.SpriteAnimation.Play(aAnimName);
    }

    public void _PLAYERGiveItem(string aItemName, int aCount)
    {
        GlobalData.Player.Inventory.AddItem(aItemName, aCount, true);
    }

    public void _PLAYERSnaptoTransform(Transform SnapTarget)
    {
        // Moves the player to the target's world position in one step by setting the transform
        // directly.
        GlobalData.Player.transform.position = SnapTarget.transform.position;
    }

    /// <summary>
    /// Does the same as SetGUI below.
    /// </summary>
    public void _CUTSCENEGuiToggleHud(bool HudState)
    {
        if (HudState == true)
        {
            GlobalData.UIManager.ShowHUD();
        }
        else
        {
            GlobalData.UIManager.HideHUD();
        }

    }
    public void _CUTSCENEEnableRenderer()
    {
        renderer.enabled = true;
    }

    public void _CUTSCENESnaptoPosition(Vector3 newPosition)
    {
        // Moves this helper's object, not the player; compare _PLAYERSnaptoTransform.
        transform.position = newPosition;
    }

    public void _CUTSCENESnaptoTransformPosition(Transform newPosition)
    {
        transform.position = newPosition.position;
    }

    public void _CUTSCENEDestroyObject(GameObject aObject)
    {
        Destroy(aObject);
    }

    public void _CSPlaySpriteAnim(GameObject aSprite, string aAnimName)
    {
        exSprite sprite = aSprite.GetComponent<exSprite>();
        if ( sprite != null ) {
            sprite.spanim.Play( aAnimName );
        }
    }

    public void _CSPlaySpriteAnimAtFrame(GameObject aSprite, string aAnimName, int aStartIndex)
    {
        exSprite sprite = aSprite.GetComponent<exSprite>();
        if ( sprite != null ) {
            sprite.spanim.Play( aAnimName, aStartIndex );
        }
    }

    /// <summary>
    /// Unlike _CUTSCENESetAnimationState, this passes the name unchanged, with no underscore
    /// replacement, and ignores a missing controller without logging.
    /// </summary>
    public void _CSSetAnimationState(GameObject aAnimController, string aStateName)
    {
        RNRAnimationController anim = aAnimController.GetComponent<RNRAnimationController>();
        if ( anim != null ) {
            anim.SetCurrentState( aStateName );
        }
    }

    public void _CUTSCENESpawnGameObject(GameObject aPrefab, Vector3 aPosition, bool aIsUseObjectRotation)
    {
        // When aIsUseObjectRotation is false the copy gets the identity rotation; when true it
        // uses the prefab's own rotation. The new object is neither kept nor returned.
        Instantiate(aPrefab, aPosition, aIsUseObjectRotation ? aPrefab.transform.rotation : Quaternion.identity);
    }

    public void _CUTSCENESpawnGameObjectatTransform(GameObject aPrefab, Transform aPosition, bool aIsUseObjectRotation)
    {
        Instantiate(aPrefab, aPosition.position, aIsUseObjectRotation ? aPrefab.transform.rotation : Quaternion.identity);
    }

    public void _CUTSCENEShakeCamera(float aIntensity)
    {
        GlobalData.GameCamera.Shake(aIntensity);
    }
    public void _CUTSCENESetRenderer(GameObject thisObject ,bool IsRendererOn)
    {
        if (IsRendererOn == true)
        {
            thisObject.renderer.enabled = true;
        }
        else
        {
            thisObject.renderer.enabled = false;
        }
    }

    public void SetCameraSpeed(GameObject Camera, float Speed)
    {
        // The passed object must carry an RNRCameraController; its Speed is overwritten.
        Camera.GetComponent<RNRCameraController>().Speed = Speed;
    }

    public void SetSprite(exSprite Sprite, string TextureName)
    {
        // Looks up the texture name in the sprite's current atlas and switches to that index,
        // keeping the same atlas.
        Sprite.SetSprite(Sprite.atlas, Sprite.atlas.GetIndexByName(TextureName), false);
    }

    public void SetGUI(bool IsGUIOn)
    {
        if (IsGUIOn == true)
        {
            GlobalData.UIManager.ShowHUD();
        }
        else
        {
            GlobalData.UIManager.HideHUD();
        }
    }

    public void SetActivateGameObject(GameObject thisGameObject, bool IsActive)
    {
        if (IsActive == true)
        {
            thisGameObject.SetActive(true);
        }
        else
        {
            thisGameObject.SetActive(false);
        }

    }

    public void SaveGame()
    {
        // Does nothing when no level data is active; otherwise asks the level data to save the
        // scene state.
        if (RNRLevelData.ActiveLevelData != null)
        {
            RNRLevelData.ActiveLevelData.SaveSceneState();
        }
    }

    public void ApplyPhysicOnPlayer(Vector3 aDirection, float aForce)
    {
        GlobalData.Player.Actor.Physics.ApplyForce(aDirection, aForce);
    }

    [RNRMessengableAttribute]
    public void KillAllBulletsOnScreen() {

        // Each projectile in the static list has bounce cleared before it is killed.
        for (int i = 0; i < RNRProjectile.Projectiles.Count; ++i) {

            RNRProjectile projectile = RNRProjectile.Projectiles[i];
            projectile.IsBounce = false;
            projectile.KillProjectile();

        }

        // Walking backward keeps the loop valid if a remover drops out of Removers while the loop
        // runs; null entries are skipped.
        for (int i = RNR_CutsceneRemover.Removers.Count - 1; i >= 0; --i) {

            RNR_CutsceneRemover remover = RNR_CutsceneRemover.Removers[i];
            if (remover != null) {

                remover.DestroySelf();
            }

        }
    }

    [RNRMessengableAttribute]
    public void KillAllEnemiesOnScreen() {

        // The only filter is an RNRObjectCleaner that reports itself visible; actors without a
        // cleaner are left alone, and every actor in RNRActor.Actors is checked.
        for (int i = 0; i < RNRActor.Actors.Count; ++i) {

            RNRActor actor = RNRActor.Actors[i];
            RNRObjectCleaner cleaner = actor.GetComponent<RNRObjectCleaner>();
            if (cleaner != null &&
                cleaner.IsObjectVisible()) {

                actor.HealthComponent.KillObject();
            }
        }
    }

    [RNRMessengableAttribute]
    public void GiveSouls() {

        GlobalData.Player.Inventory.GainSouls(SoulAmount);

    }

    public void RemoveSallySoulSprite() {

        // Hides the Sally soul sprite in the inventory UI and commits it, then records two save
        // properties.
        GlobalData.UIManager.InventoryUI.SallySoul.enabled = false;
        GlobalData.UIManager.InventoryUI.SallySoul.Commit();
        GlobalData.Instance.ActiveSaveData.AddLevelProperty(RNRSaveStrings.WM_DeepForestCorrupt_SallyResurrected);
        GlobalData.Instance.ActiveSaveData.AddLevelProperty(RNRSaveStrings.LostSallySoul);
    }

    public void ToggleInteractable(bool IsThisInteractable,GameObject InteractableOjbect)
    {
        InteractableOjbect.GetComponent<RNRInteractableObject>().IsInteractable = IsThisInteractable;
    }

    [RNRMessengableAttribute]
    public void DestroyThisObject() {

        Destroy(gameObject);
    }

    [RNRMessengableAttribute]
    public void DestroyGameManager() {

        GlobalData.ResetOrDestroy();
    }
}
