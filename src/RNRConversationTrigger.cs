/*
 * Opens a conversation when the player starts interacting with this object. Start subscribes
 * BeginConversation to InteractionBegin. The coroutine blocks input for ConversationStartDelay
 * seconds, restores it, and then opens the panel with the conversation chosen by the overridable
 * SelectBestConversation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EventsDelegatesAndEnums;

public class RNRConversationTrigger : RNRInteractableObject
{
    public ConversationSelectMode SelectionMode = ConversationSelectMode.Default;
    public int ActiveConversation = 0;
    public float ConversationStartDelay = 0.25f;
    public RNRConversation[] Conversations = new RNRConversation[0];

    protected override void Start()
    {
        base.Start();
        InteractionBegin += BeginConversation;
    }

    [RNRMessengable]
    public void BeginConversation()
    {
        // Started by name, so the string must match the coroutine method exactly.
        StartCoroutine("BeginConversationAfterSeconds");
    }

    private IEnumerator BeginConversationAfterSeconds()
    {
        RNRGameManager.PreventInput();
        yield return new WaitForSeconds(ConversationStartDelay);
        RNRGameManager.ResumeInput();
        // Selection happens after the delay, so save data changed during the wait affects the
        // choice.
        RNRGameManager.OpenConversationPanel(SelectBestConversation());
    }

    protected virtual RNRConversation SelectBestConversation()
    {
        // Default choice is a direct index; ActiveConversation must be within the bounds of
        // Conversations.
        return Conversations[ActiveConversation];
    }

    public bool HasLevelProperty(string aProperty)
    {
        return GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(aProperty);
    }
}
