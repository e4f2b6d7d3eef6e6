/*
 * Moves the player when the required trigger reports the player entering. With a TeleportPoint it
 * teleports within the scene; otherwise it loads ZoneName at ExitName after TeleportStartDelay. If
 * the player is in a hole, already teleporting, dying or out of health, the request is parked in a
 * static field shared by all teleporters. That field keeps only the teleporter whose point is
 * nearest the player. Its LateUpdate retries once the player is free. Both paths start with
 * BeginTeleport, and the in-scene path undoes it after TeleportEndDelay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(RNRPlayerTrigger))]
public class RNRZoneTeleporter : MonoBehaviour
{
    public Transform TeleportPoint;
    public Transform CameraSnapPoint;
    public bool IsCameraFollow = false;
    public string TeleportInAnim = string.Empty;
    public string TeleportInSquashStretch = string.Empty;
    public string TeleportOutAnim = string.Empty;
    public string TeleportOutSquashStretch = string.Empty;
    public string ExitLayer = string.Empty;
    public float TeleportStartDelay = 0.5f;
    public float TeleportEndDelay = 0.5f;
    public string ZoneName = string.Empty;
    public string ExitName = string.Empty;

    /// <summary>
    /// Static, so a single pending teleport is shared across every teleporter; null means none is
    /// waiting.
    /// </summary>
    private static RNRZoneTeleporter _delayedTeleporter = null;

    // Use this for initialization
    private void Start()
    {
        RNRPlayerTrigger trigger = GetComponent<RNRPlayerTrigger>();
        trigger.PlayerEnter += PerformZoneTeleport;
    }

    private void PerformZoneTeleport()
    {
        if (GlobalData.Player != null)
        {
            // A blocked player defers the teleport instead of dropping it.
            if (GlobalData.Player.IsInHole || GlobalData.Player.IsTeleporting || GlobalData.Player.IsDying || GlobalData.Player.Health <= 0)
            {
                if (_delayedTeleporter != null)
                {
                    // A teleporter without a TeleportPoint is measured from its own position.
                    Vector3 currentTeleportPoint = _delayedTeleporter.TeleportPoint != null ? _delayedTeleporter.TeleportPoint.position : _delayedTeleporter.transform.position;
                    Vector3 desiredTeleportPoint = TeleportPoint != null ? TeleportPoint.position : transform.position;

                    // Vector2.Distance ignores Z. For example, with the player at (0,0), a pending
                    // point at (5,0) and this one at (3,4), both are 5 away, and the strict
                    // comparison keeps the pending teleporter.
                    float currentTeleportDist = Vector2.Distance(GlobalData.Player.VisualCenter.position, currentTeleportPoint);
                    float desiredTeleportDist = Vector2.Distance(GlobalData.Player.VisualCenter.position, desiredTeleportPoint);
                    if (desiredTeleportDist < currentTeleportDist)
                    {
                        _delayedTeleporter = this;
                    }
                }
                else
                {
                    _delayedTeleporter = this;
                }
                return;
            }
        }

        if (TeleportPoint != null)
        {
            // The coroutines are started by name, so these strings must match the method names.
            StartCoroutine("TeleportWithinScene");
        }
        else
        {
            StartCoroutine("LoadLevelAfterSeconds");
        }
    }

    private void LateUpdate()
    {
        if (_delayedTeleporter == this)
        {
            // These are the blocking conditions from PerformZoneTeleport inverted, so the retried
            // call goes straight to teleporting rather than parking again.
            if (GlobalData.Player != null && !GlobalData.Player.IsInHole && !GlobalData.Player.IsTeleporting && !GlobalData.Player.IsDying && GlobalData.Player.Health > 0)
            {
                PerformZoneTeleport();
                // Cleared here because PerformZoneTeleport does not touch the field on its
                // unblocked path.
                _delayedTeleporter = null;
            }
        }
    }

    /// <summary>
    /// Marks the player as teleporting, ends its actions, blocks input, hides the legs and disables
    /// the body animation controller. The in animation and squash-stretch play only when their
    /// names are non-empty.
    /// </summary>
    private RNRPlayer BeginTeleport()
    {
        var player = GlobalData.Player;
        player.IsTeleporting = true;
        player.EndAllPlayerActions();
        RNRGameManager.PreventInput();
        player.HideLegs();
        player.GetComponent<RNR_Rack_Body_Anim_Controller>().enabled = false;

        if (TeleportInAnim != string.Empty)
        {
            player.SpriteAnimation.Play(TeleportInAnim);
        }
        if (TeleportInSquashStretch != string.Empty)
        {
            player.Actor.PlaySquashStretch(TeleportInSquashStretch, true);
        }

        return player;
    }

    private IEnumerator TeleportWithinScene()
    {
        RNRPlayer player = BeginTeleport();

        // The in animation plays during this wait, before the player is moved.
        yield return new WaitForSeconds(TeleportStartDelay);

        // The player's layer is changed only when ExitLayer is set and differs from the current
        // layer.
        if (ExitLayer != string.Empty)
        {
            var playerElement = player.GetComponent<RNRLayerElement>();
            if (playerElement.Layer.Name != ExitLayer)
            {
                RNRLayerManager.RemoveElementFromLayer(playerElement);
                RNRLayerManager.AddToManager(playerElement, ExitLayer);
            }
        }

        player.transform.position = TeleportPoint.position;

        // Any boomerang is deactivated, and when ExitLayer is set it is moved to the player's
        // current layer.
        RNRBoomerang boomerang = (RNRBoomerang)(FindObjectOfType(typeof(RNRBoomerang)));
        if (boomerang != null)
        {
            boomerang.gameObject.SetActive(false);
            if (ExitLayer != string.Empty)
            {
                var boomerangLayer = boomerang.GetComponent<RNRLayerElement>();
                RNRLayerManager.RemoveElementFromLayer(boomerangLayer);
                RNRLayerManager.AddToManager(boomerangLayer, GlobalData.Player.CurrentLayer);
            }
        }

        RNRMinion minion = (RNRMinion)(FindObjectOfType(typeof(RNRMinion)));
        if (minion != null)
        {
            // Normalizing the random sphere point puts the minion exactly 3 units from the exit
            // point, in a random direction that can include Z.
            minion.transform.position = TeleportPoint.position + UnityEngine.Random.insideUnitSphere.normalized * 3f;

            if (ExitLayer != null)
            {
                var minionLayer = minion.GetComponent<RNRLayerElement>();
                RNRLayerManager.RemoveElementFromLayer(minionLayer);
                RNRLayerManager.AddToManager(minionLayer, GlobalData.Player.CurrentLayer);
            }

            if (minion.TeleportParticle != null)
            {
                Instantiate(minion.TeleportParticle, minion.transform.position, minion.TeleportParticle.transform.rotation);
            }
        }

        // The camera either follows directly, snaps to CameraSnapPoint and then follows, or snaps
        // to the player when neither option is set.
        if (IsCameraFollow)
        {
            GlobalData.GameCamera.FollowPlayer();
        }
        else if (CameraSnapPoint != null)
        {
            GlobalData.GameCamera.SnapToTarget(CameraSnapPoint);
            GlobalData.GameCamera.FollowPlayer();
        }
        else
        {
            GlobalData.GameCamera.SnapToPlayer();
        }

        if (TeleportOutAnim != string.Empty)
        {
            player.SpriteAnimation.Play(TeleportOutAnim);
        }
        if (TeleportOutSquashStretch != string.Empty)
        {
            player.Actor.PlaySquashStretch(TeleportOutSquashStretch, true);
        }

        // The out animation plays during this wait; legs, input and the body controller come back
        // only afterwards.
        yield return new WaitForSeconds(TeleportEndDelay);

        player.ShowLegs();
        player.IsTeleporting = false;
        RNRGameManager.ResumeInput();
        player.GetComponent<RNR_Rack_Body_Anim_Controller>().enabled = true;
    }

    /// <summary>
    /// Runs BeginTeleport for the in animation, waits TeleportStartDelay, then loads ZoneName
    /// through the game manager with ExitName.
    /// </summary>
    private IEnumerator LoadLevelAfterSeconds()
    {
        // prepare to switch levels
        BeginTeleport();
        yield return new WaitForSeconds(TeleportStartDelay);

        // switch levels
        RNRGameManager.LoadLevel(ZoneName, ExitName);
    }
}
