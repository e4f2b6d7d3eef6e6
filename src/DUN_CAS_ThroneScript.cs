/*
 * Moves the throne in depth as the player passes through the trigger. Entering always sets the
 * throne's z to DownSortObject's z. Leaving sets it to UpSortObject's z only when the player is
 * below SortPoint; its x and y are never changed.
 */
using UnityEngine;
using EventsDelegatesAndEnums;

[RequireComponent(typeof(RNRPlayerTrigger))]
public class DUN_CAS_ThroneScript : MonoBehaviour 
{  
    public Transform DownSortObject;
    public Transform UpSortObject;
    public Transform SortPoint;
    public Transform ThroneObject;

    private void Start()
    {
        // RequireComponent guarantees this trigger is present, so the lookup cannot come back
        // empty.
        RNRPlayerTrigger trig = GetComponent<RNRPlayerTrigger>();
        trig.PlayerEnter += DUN_CAS_ThroneScript_PlayerEnter;
        trig.PlayerExit += DUN_CAS_ThroneScript_PlayerExit;
    }

    void DUN_CAS_ThroneScript_PlayerEnter ()
    {
        Vector3 pos = ThroneObject.position;
        pos.z = DownSortObject.position.z;
        ThroneObject.position = pos; 
    }

    void DUN_CAS_ThroneScript_PlayerExit ()
    {
        if (GlobalData.Player.transform.position.y < SortPoint.position.y)
        {
            Vector3 pos = ThroneObject.position;
            pos.z = UpSortObject.position.z;
            ThroneObject.position = pos;  
        }

    }
}
