/*
 * Gives the configured achievement, subject to the handler's lock list, every time the required
 * RNRPlayerTrigger on this object reports the player entering.
 */
using UnityEngine;

[RequireComponent(typeof(RNRPlayerTrigger))]
public class RNRTrophyTrigger : MonoBehaviour
{
    public EventsDelegatesAndEnums.RNRAchievement Achievement = EventsDelegatesAndEnums.RNRAchievement.SEED_OF_DARKNESS;

    void Start()
    {
        GetComponent<RNRPlayerTrigger>().PlayerEnter += GiveAchievementOnEnter;
    }
	
	void GiveAchievementOnEnter() 
	{
        RNRAchievementHandler.GiveAchievement(Achievement);
	}
}
