/*
 * Once BeginAchievementTimer is called, accumulates frame time and locks the configured
 * achievement after MaxAchievementLength seconds.
 */
using UnityEngine;

public class RNRLockAchievementAfterSeconds : MonoBehaviour
{
    public float MaxAchievementLength = 300.0f;

    public EventsDelegatesAndEnums.RNRAchievement Achievement = EventsDelegatesAndEnums.RNRAchievement.SEED_OF_DARKNESS;

    private float _timer;
    bool _isTimerRunning;

    [RNRMessengableAttribute]
    public void BeginAchievementTimer()
    {
        _isTimerRunning = true;
    }

    void Update()
    {
        if (!_isTimerRunning)
            return;

        // The timer keeps running past the limit, so the lock is applied again on every later
        // frame.
        if (_timer > MaxAchievementLength)
        {
            RNRAchievementHandler.LockAchievement(Achievement);
        }
        _timer += Time.deltaTime;
    }
}
