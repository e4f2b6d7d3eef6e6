/*
 * Any damage the player takes after this component starts locks SELF_PRESERVATIONIST, whatever its
 * type, and killing the guardian gives it; Start needs GlobalData.Player to exist already.
 */
using UnityEngine;

public class RNRGuardianAchievementChecker : MonoBehaviour
{
    public RNRHealthComponent Guardian;

    void Start()
    {
        GlobalData.Player.HealthComponent.DamageTaken += LockAchievementOnDamage;
        Guardian.Killed += GiveAchievement;
    }

    void GiveAchievement()
    {
        RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.SELF_PRESERVATIONIST);
    }

    void LockAchievementOnDamage(RNRDamageInfo aDamageInfo)
    {
        RNRAchievementHandler.LockAchievement(EventsDelegatesAndEnums.RNRAchievement.SELF_PRESERVATIONIST);
    }
}
