/*
 * Serializable data for one page of a conversation: the portraits and speakers on each side, text
 * and layout settings, an optional item reward, and the three response slots.
 */
using System;
using UnityEngine;
using EventsDelegatesAndEnums;

[Serializable]
public class RNRDialogueSection
{
    /// <summary>
    /// RNRConversation overwrites this with "Section N" whenever sections are added or removed
    /// through it.
    /// </summary>
    public string Name = string.Empty;

    // Input data to control how section works
    public string LeftPortrait = "PORTRAIT_Rack_Idle";
    public string RightPortrait = string.Empty;
    public string LeftCharacter = string.Empty;
    public string RightCharacter = string.Empty;
    public bool IsFlipLeft = false;
    public bool IsFlipRight = false;
    public bool IsArrowLeft = true;
    public bool IsGiveSOTI = false;
    public string TextID = string.Empty;
    public float Tracking = 0.0f;
    public float LineSpacing = 0.0f;
    public AudioClip EmoteClip = null;
    public bool IsGiveItem = false;
    public string ItemToGive = string.Empty;
    public int ItemCount = 5;

    /// <summary>
    /// Three option slots; by default only the first offers Continue and the other two are None.
    /// </summary>
    public DialogueAction[] Options = new DialogueAction[] { DialogueAction.Continue, DialogueAction.None, DialogueAction.None };
}
