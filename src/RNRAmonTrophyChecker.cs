/*
 * Watches one health component. Any fire damage locks PYROPHOBIA, and on death both DRAGON_SLAYER
 * and PYROPHOBIA are given, so PYROPHOBIA unlocks only if no fire hit landed before the kill.
 */
using UnityEngine;

public class RNRAmonTrophyChecker : MonoBehaviour
{
    public RNRHealthComponent Amon;

    void Start()
    {
        Amon.DamageTaken += CheckFireDamage;
        Amon.Killed += GiveAchievementOnDeath;
    }

    void CheckFireDamage(RNRDamageInfo aDamageInfo)
    {
        if (aDamageInfo.DamageType == EventsDelegatesAndEnums.DamageType.Fire)
        {
            RNRAchievementHandler.LockAchievement(EventsDelegatesAndEnums.RNRAchievement.PYROPHOBIA);
        }
    }

    void GiveAchievementOnDeath()
    {
        RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.DRAGON_SLAYER);
        RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.PYROPHOBIA);
    }
}
