/*
 * Restores the lightning boss room once SaveGuardianState has written the guardian flag. Loading
 * then hides the boss, Niles and Nihil, switches off both triggers, opens the exit door and
 * activates the exit's objects.
 */
using UnityEngine;

public class RNR_DUN_Lit_Boss_SaveData : RNRLevelInitializer
{
    public RNRDoor BossExit;
    public Collider CutsceneTrigger;
    
    public GameObject Boss;
    public GameObject GetBoomerangTrigger;
    
    public Collider BossTrigger;
    public GameObject Niles;
    public GameObject Exit;
    
    public GameObject Nihil;
    
    public override void InitializeZone()
    {
        if (HasProperty(RNRSaveStrings.DUN_Lightning_GuardianDestroyed))
        {            
            Boss.SetActive(false);
            DeactivateCollider(CutsceneTrigger);
            OpenDoor(BossExit);

            Niles.SetActive(false);
            DeactivateCollider(BossTrigger);
            GetBoomerangTrigger.SetActive(false);
            // Exit must carry an RNRObjectDeactivate; otherwise GetComponent returns null and this
            // call throws.
            Exit.GetComponent<RNRObjectDeactivate>().ActivateObjects();

            Nihil.SetActive(false);
        }
    }
    
    [RNRMessengable]
    public void SaveGuardianState()
    {
        SaveProperty(RNRSaveStrings.DUN_Lightning_GuardianDestroyed);
    }
}
