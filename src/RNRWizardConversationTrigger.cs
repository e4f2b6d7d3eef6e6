/*
 * Chooses which wizard conversation to open from the player's upgrade count and saved meeting
 * flags. Each milestone (any count, then 2, 5, 7 and 10 upgrades) has a first conversation that
 * sets its flag and a repeat conversation used once the flag exists. Higher tiers are checked
 * first, so a player who reaches 10 upgrades before meeting the wizard goes straight to the ninth
 * conversation. The ten index fields map each step to a slot in Conversations.
 */
using UnityEngine;

public class RNRWizardConversationTrigger : RNRConversationTrigger
{
    public int FirstConvoIndex = 0;
    public int SecondConvoIndex = 1;
    public int ThirdConvoIndex = 2;
    public int FourthConvoIndex = 3;
    public int FifthConvoIndex = 4;
    public int SixthConvoIndex = 5;
    public int SeventhConvoIndex = 6;
    public int EighthConvoIndex = 7;
    public int NinthConvoIndex = 8;
    public int TenthConvoIndex = 9;

    protected override RNRConversation SelectBestConversation()
    {
        // The count is read once and shared by all the threshold checks below.
        int upgradeCount = GetUpgradeCount();
        if (HasLevelProperty("WM_Field_WizardFifthMeetingDone"))
        {
            return Conversations[TenthConvoIndex];
        }
        else if (upgradeCount >= 10)
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Field_WizardFifthMeetingDone");
            return Conversations[NinthConvoIndex];
        }
        else if (HasLevelProperty("WM_Field_WizardForthMeetingDone"))
        {
            return Conversations[EighthConvoIndex];
        }
        else if (upgradeCount >= 7)
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Field_WizardForthMeetingDone");
            return Conversations[SeventhConvoIndex];
        }
        else if (HasLevelProperty("WM_Field_WizardThirdMeetingDone"))
        {
            return Conversations[SixthConvoIndex];
        }
        else if (upgradeCount >= 5)
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Field_WizardThirdMeetingDone");
            return Conversations[FifthConvoIndex];
        }
        else if (HasLevelProperty("WM_Field_WizardSecondMeetingDone"))
        {
            return Conversations[FourthConvoIndex];
        }
        else if (upgradeCount >= 2)
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Field_WizardSecondMeetingDone");
            return Conversations[ThirdConvoIndex];
        }
        else if (HasLevelProperty("WM_Field_WizardFirstMeetingDone"))
        {
            return Conversations[SecondConvoIndex];
        }
        else
        {
            // A flag is added each time a milestone's first conversation is chosen, so later
            // visits take the repeat branch for that tier.
            GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Field_WizardFirstMeetingDone");
            return Conversations[FirstConvoIndex];
        }
    }

    /// <summary>
    /// Counts how many of the ten primary and secondary upgrade flags for shield, ice, lightning,
    /// blade and fireball are set, giving a value from 0 to 10.
    /// </summary>
    private int GetUpgradeCount()
    {
        int count = 0;
        if (GlobalData.SaveData.ShieldUpgradePrimary)
        {
            count++;
        }

        if (GlobalData.SaveData.ShieldUpgradeSecondary)
        {
            count++;
        }

        if (GlobalData.SaveData.IceUpgradePrimary)
        {
            count++;
        }

        if (GlobalData.SaveData.IceUpgradeSecondary)
        {
            count++;
        }

        if (GlobalData.SaveData.LightningUpgradePrimary)
        {
            count++;
        }

        if (GlobalData.SaveData.LightningUpgradeSecondary)
        {
            count++;
        }

        if (GlobalData.SaveData.BladeUpgradePrimary)
        {
            count++;
        }

        if (GlobalData.SaveData.BladeUpgradeSecondary)
        {
            count++;
        }

        if (GlobalData.SaveData.FireballUpgradePrimary)
        {
            count++;
        }

        if (GlobalData.SaveData.FireballUpgradeSecondary)
        {
            count++;
        }

        return count;
    }
}
