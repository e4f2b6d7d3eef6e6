/*
 * Flashes the player white whenever this object is destroyed, if a player exists.
 */
using UnityEngine;

public class RNR_FlashBullet : MonoBehaviour {

    void OnDestroy() {

        if (GlobalData.Player != null) { 
            GlobalData.Player.FlashColor(Color.white);
        }
        
    }
}
