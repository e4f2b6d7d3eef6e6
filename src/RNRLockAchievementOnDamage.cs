/*
 * Subscribes to a health component's damage event, either at Start or when BeginTrophyLock is
 * messaged, and locks the achievement if that hit has the DamageToAvoid type.
 */
using UnityEngine;

public class RNRLockAchievementOnDamage : MonoBehaviour
{
    public bool IsBeginOnStart;
    public RNRHealthComponent HealthComponent;
    public EventsDelegatesAndEnums.DamageType DamageToAvoid;
    public EventsDelegatesAndEnums.RNRAchievement Achievement = EventsDelegatesAndEnums.RNRAchievement.BIOTECHNIC_DISASTER;

    void Start()
    {
        if (IsBeginOnStart)
        {
            BeginTrophyLock();
        }
    }

    [RNRMessengableAttribute]
    public void BeginTrophyLock()
    {
        HealthComponent.DamageTaken += LockAchievementOnDamage;
    }

    void LockAchievementOnDamage(RNRDamageInfo aDamageInfo)
    {
        if (aDamageInfo.DamageType == DamageToAvoid)
        {
            RNRAchievementHandler.LockAchievement(Achievement);
        }
        // Unsubscribes after the first hit of any type, so only the first damage event after
        // subscribing is ever checked.
        HealthComponent.DamageTaken -= LockAchievementOnDamage;
    }
}
