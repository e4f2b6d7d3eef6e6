/*
 * When the inherited interaction ends, this object opens a quest prompt whose end action names one
 * of two give methods, chosen by IsCorruptZone. Either give method does the same steps for its own
 * amulet. It sets the matching amulet flag on the player and shows the acquired dialog. It grants
 * the enchanter achievement, checks the hoarder one, activates the optional particle object and
 * destroys this object.
 */
using UnityEngine;

public class RNRAmuletQuest : RNRInteractableObject
{
    public bool IsCorruptZone = false;

    public RNRObjectDeactivate GiveAmuletParticle;

    public string QuestDialogImage = string.Empty;

    public string QuestDialogText = "AMULET_QUEST_PROMPT";

    public string NormalAmuletAcquiredImage = string.Empty;

    public string NormalAmuletAcquiredTextID = "NORMAL_AMULET_GAINED";

    public string CorruptAmuletAcquiredImage = string.Empty;

    public string CorruptAmuletAcquiredTextID = "CORRUPT_AMULET_GAINED";

    protected override void Start()
    {
        base.Start();

        // Subscribed after base.Start, so the prompt opens each time the inherited InteractionEnd
        // event fires.
        InteractionEnd += PopAmuletDialog;
    }

    private void PopAmuletDialog()
    {
        // These strings match the names of the two public methods below and are passed with this
        // gameObject as the prompt's end action, so renaming a method means changing its string
        // too.
        var endAction = IsCorruptZone ? "GiveCorruptAmulet" : "GiveNormalAmulet";
        RNRGameManager.OpenDialogPrompt(QuestDialogImage, QuestDialogText, gameObject, endAction);
    }

    public void GiveNormalAmulet()
    {
        GlobalData.Player.HasGreenAmulet = true;
        RNRGameManager.OpenDialogPrompt(NormalAmuletAcquiredImage, NormalAmuletAcquiredTextID, null, string.Empty);
        RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.ENCHANTER);
        RNRAchievementHandler.CheckHoarderAchievement();

        // The particle object is optional and is activated before this object is destroyed.
        if (GiveAmuletParticle != null)
        {
            GiveAmuletParticle.ActivateObjects();
        }
        Destroy(gameObject);
    }

    public void GiveCorruptAmulet()
    {
        GlobalData.Player.HasRedAmulet = true;
        RNRGameManager.OpenDialogPrompt(CorruptAmuletAcquiredImage, CorruptAmuletAcquiredTextID, null, string.Empty);
        RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.ENCHANTER);
        RNRAchievementHandler.CheckHoarderAchievement();

        if (GiveAmuletParticle != null)
        {
            GiveAmuletParticle.ActivateObjects();
        }
        Destroy(gameObject);
    }
}
