/*
 * Times the fight from the moment the boss activation behavior completes. If the timer passes
 * CrystalMechFightLength (105 seconds by default) before the kill, HOW_QUICKLY_THEY_FALL is
 * locked; otherwise the death handler gives it.
 */
using UnityEngine;

public class RNRCrystalMechAchievementChecker : MonoBehaviour
{
    public RNRHealthComponent CrystalMech;

    private bool _isRunning;
    private float _timer;

    void Start()
    {
        RNRBossActivateBehavior lBossBehavior = CrystalMech.GetComponentInChildren<RNRBossActivateBehavior>();
        lBossBehavior.BehaviorCompleted += BeginFightTimer;
        CrystalMech.Killed += GiveCrystalMechAchieve;
    }

    void BeginFightTimer(RNRAIBehavior aBehavior)
    {
        _timer = 0f;
        _isRunning = true;
    }

    void GiveCrystalMechAchieve()
    {
        RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.HOW_QUICKLY_THEY_FALL);
    }

    void Update()
    {
        if (!_isRunning)
        {
            return;
        }

        // The check runs before the increment, so the lock lands on the first frame after the
        // limit is exceeded, and the timer then stops.
        if (_timer > RNRAchievementHandler.CrystalMechFightLength)
        {
            RNRAchievementHandler.LockAchievement(EventsDelegatesAndEnums.RNRAchievement.HOW_QUICKLY_THEY_FALL);
            _isRunning = false;
            return;
        }

        _timer += Time.deltaTime;
    }
}
