/*
 * Picks one of twelve conversations from the saved level properties and records each new meeting
 * it starts, so the next visit moves on. The inspector fields map each story step to an index into
 * Conversations; by default they run from 0 to 11 in order.
 */
using UnityEngine;

public class RNRBabaYagaConversationTrigger : RNRConversationTrigger
{
    public int FirstConvoIndex;
    public int SecondConvoIndex = 1;
    public int ThirdConvoIndex = 2;
    public int FourthConvoIndex = 3;
    public int FifthConvoIndex = 4;
    public int SixthConvoIndex = 5;
    public int SeventhConvoIndex = 6;
    public int EighthConvoIndex = 7;
    public int NinthConvoIndex = 8;
    public int TenthConvoIndex = 9;
    public int EleventhConvoIndex = 10;
    public int TwelfthConvoIndex = 11;

    /// <summary>
    /// Checks run from the latest story step back to the first, so the most advanced property wins.
    /// Each step has a pair of checks. When a trigger property is first seen, the matching
    /// MeetingDone property is saved and that step's conversation plays. On later calls the
    /// MeetingDone check, placed above it, returns the follow-up conversation. Example: with only
    /// DUN_Castle_AmonDestroyed set, the first call saves WM_Starting_BabaYagaSecondMeetingDone and
    /// returns ThirdConvoIndex; every later call returns FourthConvoIndex.
    /// </summary>
    protected override RNRConversation SelectBestConversation()
    {


        if (HasLevelProperty("WM_Starting_BabaYagaSixthMeetingDone"))
        {
            return Conversations[TwelfthConvoIndex];
        }
        if (HasLevelProperty("WM_DeepForestCorrupt_SallyResurrected"))
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Starting_BabaYagaSixthMeetingDone");
            return Conversations[EleventhConvoIndex];
        }
        if (HasLevelProperty("WM_Starting_BabaYagaFifthMeetingDone"))
        {
            return Conversations[TenthConvoIndex];
        }
        // This branch needs HasSallySoul without LostSallySoul, plus WM_Town_MunstGhost; once it
        // saves FifthMeetingDone, the earlier check returns TenthConvoIndex instead.
        if (HasLevelProperty("WM_Town_MunstGhost") &&
            HasLevelProperty("HasSallySoul") &&
            !HasLevelProperty("LostSallySoul"))
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Starting_BabaYagaFifthMeetingDone");
            return Conversations[NinthConvoIndex];
        }
        if (HasLevelProperty("WM_Starting_BabaYagaForthMeetingDone"))
        {
            return Conversations[EighthConvoIndex];
        }
        if (HasLevelProperty("DUN_Crystal_BossDestroyed"))
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Starting_BabaYagaForthMeetingDone");
            return Conversations[SeventhConvoIndex];
        }
        if (HasLevelProperty("WM_Starting_BabaYagaThirdMeetingDone"))
        {
            return Conversations[SixthConvoIndex];
        }
        if (HasLevelProperty("DUN_Lightning_GuardianDestroyed"))
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Starting_BabaYagaThirdMeetingDone");
            return Conversations[FifthConvoIndex];
        }
        if (HasLevelProperty("WM_Starting_BabaYagaSecondMeetingDone"))
        {
            return Conversations[FourthConvoIndex];
        }
        if (HasLevelProperty("DUN_Castle_AmonDestroyed"))
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Starting_BabaYagaSecondMeetingDone");
            return Conversations[ThirdConvoIndex];
        }

        if (HasLevelProperty("WM_Starting_BabaYagaFirstMeetingDone"))
        {
            return Conversations[SecondConvoIndex];
        }

        // When none of the checked properties is present, the first meeting is recorded and
        // FirstConvoIndex plays; later calls reach at least the FirstMeetingDone check.
        GlobalData.Instance.ActiveSaveData.AddLevelProperty("WM_Starting_BabaYagaFirstMeetingDone");
        return Conversations[FirstConvoIndex];
    }
}
