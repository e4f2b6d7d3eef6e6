/*
 * Runs a cutscene in two phases when the player enters the required RNRPlayerTrigger.
 * BeginCutscene blocks input, sets walking speed, disables the trigger and pauses the scene's
 * moving parts, remembering each one in a list. Update then walks the player toward PlayerStart
 * and, once within StartReachedDistance, plays the AnimatorTimeline take. EndCutscene, which can
 * also be called by message, stops the timeline, gives input back and releases everything
 * remembered, clearing the lists. Each freeze method pairs with one unfreeze method through a
 * shared list.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(RNRPlayerTrigger))]
public class RNRCutsceneTrigger : MonoBehaviour 
{
    public string TakeName = string.Empty;
    public Transform PlayerStart;
    public float StartReachedDistance = 0.01f;
    /// <summary>
    /// Set by BeginCutscene; while it is true and the take has not started, Update drives the
    /// player.
    /// </summary>
    public bool IsPlayerInside;

    /// <summary>
    /// Once PlayCutscene sets this it stays true, so this component plays the take at most once.
    /// </summary>
    private bool _cutsceneStarted = false;
    private RNRPlayerTrigger _trigger;

    private List<RNRFreezeEffect> _activeEnemies = new List<RNRFreezeEffect>();
    private List<RNRBulletHellLauncher> _activeLaunchers = new List<RNRBulletHellLauncher>();
    private List<RNRProjectile> _activeProjectiles = new List<RNRProjectile>();
    private List<RNRSwitch> _activeSwitches = new List<RNRSwitch>();

	private void Start()
    {
        _trigger = GetComponent<RNRPlayerTrigger>();
        _trigger.PlayerEnter += BeginCutscene;

        _activeEnemies.Clear();
	}

    private void Update()
    {
        if (IsPlayerInside && !_cutsceneStarted)
        {
            // Distance is measured in XY only, matching the zeroed z of the move direction below.
            // Example: with StartReachedDistance at 0.01 the player must come within one hundredth
            // of a unit; until then it steps along the normalized direction every frame.
            if (Vector2.Distance(GlobalData.Player.transform.position, PlayerStart.position) <= StartReachedDistance)
            {
                PlayCutscene();
            }
            else
            {
                Vector3 direction = PlayerStart.position - GlobalData.Player.transform.position;
                direction.z = 0;
                direction = direction.normalized;

                GlobalData.Player.Move(direction);
            }
        }
    }

    [RNRMessengableAttribute]
    public void BeginCutscene()
    {
        IsPlayerInside = true;

        // Walking speed is set first so the scripted approach to PlayerStart moves at walking
        // pace.
        GlobalData.Player.SetSpeed(RNRGameManager.Instance.InputHandler.WalkSpeed);
        GlobalData.Player.EndAllPlayerActions();

        RNRGameManager.PreventInput();

        if (_trigger != null)
        {
            _trigger.DisableTrigger();
        }

        FreezeActiveEnemies();
        FreezeActiveLaunchers();
        FreezeActiveProjectiles();
        FreezeTimedSwitches();
    }

    private void PlayCutscene()
    {
        AnimatorTimeline.Play(TakeName, false);
        _cutsceneStarted = true;
    }

    [RNRMessengableAttribute]
    public void EndCutscene()
    {
        GlobalData.Player.SetAnimationState("Idle");

        AnimatorTimeline.Stop();

        RNRGameManager.ResumeInput();

        UnFreezeEnemies();
        UnfreezeActiveProjectiles();
        UnfreezeActiveLaunchers();
        UnFreezeTimedSwitches();
    }

    private void FreezeActiveEnemies()
    {
        RNRFreezeEffect[] freezeableObjects = FindObjectsOfType(typeof(RNRFreezeEffect)) as RNRFreezeEffect[];

        foreach (RNRFreezeEffect obj in freezeableObjects)
        {
            if (obj != null)
            {
                // Objects already stunned or frozen, and anything tagged Player, are skipped, so
                // the later release only wakes what this cutscene paused.
                if (obj.IsStunnedOrFrozen == false &&
                    obj.tag != "Player")
                {
                    obj.DisableObject();
                    _activeEnemies.Add(obj);
                }
            }
        }
    }

    private void UnFreezeEnemies()
    {
        for (int i = 0; i < _activeEnemies.Count; ++i)
        {
            RNRFreezeEffect obj = _activeEnemies[i];
            if (obj != null)
            {
                obj.EnableObject();
            }
        }

        _activeEnemies.Clear();
    }

    private void FreezeActiveProjectiles()
    {
        RNRProjectile[] projectiles = (RNRProjectile[])FindObjectsOfType(typeof(RNRProjectile));

        foreach (RNRProjectile projectile in projectiles)
        {
            // Only moving projectiles are stopped and remembered.
            if (projectile.IsMoving)
            {
                projectile.Stop();
                _activeProjectiles.Add(projectile);
            }
        }
    }

    private void UnfreezeActiveProjectiles()
    {
        for (int i = 0; i < _activeProjectiles.Count; ++i)
        {
            RNRProjectile projectile = _activeProjectiles[i];
            if (projectile != null)
            {
                // Release re-enables the projectile component and resumes its sprite animation
                // when it has one.
                projectile.enabled = true;
                if (projectile.Sprite != null && projectile.Sprite.spanim != null)
                {
                    projectile.Sprite.spanim.Resume();
                }
            }
        }

        _activeProjectiles.Clear();
    }

    private void FreezeActiveLaunchers()
    {
        RNRBulletHellLauncher[] launchers = (RNRBulletHellLauncher[])FindObjectsOfType(typeof(RNRBulletHellLauncher));

        foreach (RNRBulletHellLauncher launcher in launchers)
        {
            if (launcher.IsFiring)
            {
                launcher.PauseLaunch();
                _activeLaunchers.Add(launcher);
            }
        }
    }

    private void UnfreezeActiveLaunchers()
    {
        for (int i = 0; i < _activeLaunchers.Count; ++i)
        {
            RNRBulletHellLauncher launcher = _activeLaunchers[i];
            if (launcher != null)
            {
                launcher.ResumeLaunch();
            }
        }

        _activeLaunchers.Clear();
    }

    private void FreezeTimedSwitches()
    {
        RNRSwitch[] switches = (RNRSwitch[])FindObjectsOfType(typeof(RNRSwitch));

        foreach (RNRSwitch switchObj in switches)
        {
            // Only deactivating switches are disabled, but every switch found is stored, so
            // UnFreezeTimedSwitches enables all of them.
            if (switchObj.IsDeactivating)
            {
                switchObj.enabled = false;
            }
            _activeSwitches.Add(switchObj);
        }
    }

    private void UnFreezeTimedSwitches()
    {
        for (int i = 0; i < _activeSwitches.Count; ++i)
        {
            RNRSwitch switchObjs = _activeSwitches[i];
            if (switchObjs != null)
            {
                switchObjs.enabled = true;
            }
        }

        _activeSwitches.Clear();
    }

}
