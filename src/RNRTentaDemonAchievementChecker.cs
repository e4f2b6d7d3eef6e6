/*
 * Locks CEPHALID_SLAUGHTER when the tentacle demon takes non-poison damage from a damager not
 * tagged Boomerang, and gives it on death, so only boomerang and poison hits keep it open.
 */
using UnityEngine;

public class RNRTentaDemonAchievementChecker : MonoBehaviour
{

    public RNRHealthComponent TentacleDemon;

    void Start()
    {
        TentacleDemon.DamageTaken += CheckBoomerangDamage;
        TentacleDemon.Killed += GiveAchievementOnDeath;
    }

    void CheckBoomerangDamage(RNRDamageInfo aDamageInfo)
    {
        if (aDamageInfo.DamageType != EventsDelegatesAndEnums.DamageType.Poison)
        {
            // Hits with no Damager object never lock it.
            if (aDamageInfo.Damager != null &&
                !aDamageInfo.Damager.CompareTag("Boomerang"))
            {
                RNRAchievementHandler.LockAchievement(EventsDelegatesAndEnums.RNRAchievement.CEPHALID_SLAUGHTER);
            }
        }
    }

    void GiveAchievementOnDeath()
    {
        RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.CEPHALID_SLAUGHTER);
    }

}
