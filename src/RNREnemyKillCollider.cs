/*
 * While an object stays inside this trigger, kills it if it has a health component tagged Enemy or
 * Crate; every other object is ignored.
 */
using UnityEngine;

public class RNREnemyKillCollider : MonoBehaviour
{
    void OnTriggerStay(Collider aOther)
    {
        RNRHealthComponent health = aOther.GetComponent<RNRHealthComponent>();
        if (health != null)
        {
            if (health.tag == "Enemy" || health.tag == "Crate")
            {
                health.KillObject();
            }
        }
    }
}
