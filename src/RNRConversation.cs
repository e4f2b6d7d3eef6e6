/*
 * Holds the ordered dialogue sections of one conversation and hands itself to the game manager's
 * conversation panel when started. Start optionally hooks BeginConversation to the end of an
 * interaction on the same object and looks up an owning merchant above it in the hierarchy.
 * AddSection and RemoveSection keep section names numbered by list position. BeginConversation can
 * limit playback to one time and pauses a running timeline.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRConversation : MonoBehaviour
{
    /// <summary>
    /// When set, Start subscribes BeginConversation to the sibling RNRInteractableObject's
    /// InteractionEnd event, if one exists.
    /// </summary>
    public bool BeginOnInteract = false;
    public AudioClip ConversationStartSound = null;
    public bool IsPlayConversationOnce = false;
    public bool IsEnableHUDOnEnd = true;

    public List<RNRDialogueSection> DialogueSections = new List<RNRDialogueSection>();
    private RNRMerchant _merchant = null;
    private bool _conversationPlayed = false;

    public RNRMerchant Merchant
    {
        get
        {
            return _merchant;
        }
    }

    private void Start()
    {
        if (BeginOnInteract)
        {
            RNRInteractableObject interactableObject = GetComponent<RNRInteractableObject>();
            if (interactableObject != null)
            {
                interactableObject.InteractionEnd += BeginConversation;
            }
        }

        // Found by searching upward from this transform; stays null when no RNRMerchant is found.
        _merchant = UnityHelper.GetComponentUpward<RNRMerchant>(transform);
    }

    /// <summary>
    /// A new section inherits the previous section's portraits and speakers, so consecutive
    /// sections continue the same pair of characters unless edited.
    /// </summary>
    public void AddSection(RNRDialogueSection aSection)
    {
        if (DialogueSections.Count > 0)
        {
            RNRDialogueSection lastSection = DialogueSections[DialogueSections.Count - 1];
            aSection.LeftPortrait = lastSection.LeftPortrait;
            aSection.LeftCharacter = lastSection.LeftCharacter;
            aSection.RightPortrait = lastSection.RightPortrait;
            aSection.RightCharacter = lastSection.RightCharacter;
        }
        DialogueSections.Add(aSection);
        UpdateSectionNames();
    }

    public void RemoveSection(RNRDialogueSection aSection)
    {
        DialogueSections.Remove(aSection);
        UpdateSectionNames();
    }

    /// <summary>
    /// Names are rewritten after every add or remove, so they always read "Section 0", "Section 1",
    /// and so on in list order.
    /// </summary>
    private void UpdateSectionNames()
    {
        for (int i = 0; i < DialogueSections.Count; ++i)
        {
            DialogueSections[i].Name = "Section " + i;
        }
    }

    [RNRMessengable]
    public void BeginConversation()
    {
        if (IsPlayConversationOnce && _conversationPlayed)
        {
            return;
        }
        else if (AnimatorTimeline.isPlaying)
        {
            AnimatorTimeline.Pause();
            IsPlayConversationOnce = true;
        }
        _conversationPlayed = true;
        RNRGameManager.OpenConversationPanel(this);
    }

}
