using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for anything the player can interact with: it raises the interaction events and keeps the
/// interact prompt in step with the active state. Subclasses that override Awake or Start must call
/// the base versions, or the object never joins the list and the prompt is never wired.
/// </summary>
public class RNRInteractableObject : MonoBehaviour
{
    // Static collection - self clean-up
    public static List<RNRInteractableObject> InteractableObjects = new List<RNRInteractableObject>();

    // Messages that are sent to and from higher Scripts
    public event EventsDelegatesAndEnums.NotifyHandler InteractionBegin;
    public event EventsDelegatesAndEnums.NotifyHandler InteractionUpdate;
    public event EventsDelegatesAndEnums.NotifyHandler InteractionEnd;
    public event EventsDelegatesAndEnums.NotifyHandler BecomeActive;
    public event EventsDelegatesAndEnums.NotifyHandler BecomeInactive;

    // Public variables
    public Transform InteractionPoint;              // Player will eventually move to interact when within maximum distance - if not set it will default to this objects transform
    public AudioClip BecomeActiveSound;             // Sound that plays when becoming active
    public GameObject InteractPrompt;               // UI prompt that indicates if an object can be interacted with
    public string BecomeActiveSquashStretch = string.Empty;     // Animator Squash and Stretch clip when becoming active
    public string InteractionBeginSquashStretch = string.Empty;     // Animator Squash and Stretch clip when interaction is triggered
    public RNRSquashStretchAnimator SquashStretch;  // Reference to scripts squash and stretch effect
    public float MaxInteractionDistance = 1f;       // Maximum distance player can interact with object
    public bool IsInteractable = true;              // Disable the ability to interact with this object
    public bool IsShieldUsable = true;              // Disable the ability to activate the players shield when in range of this object
    public bool IsMeditate = true;                  // Disable the ability to meditate when in range of this object

    // Private variables
    RNRMessenger _messenger;
    protected RNRSoundFX dw;

    // Awake
    protected virtual void Awake()
    {
        // Registered in Awake so the list already holds the object before any Start runs;
        // OnDestroy removes it again, so the list only holds live objects.
        InteractableObjects.Add(this);

        _messenger = GetComponent<RNRMessenger>();
        dw = GetComponent<RNRSoundFX>();
    }

    // Start
    protected virtual void Start()
    {
        // An unset InteractionPoint falls back to this transform, so later code can read it
        // without a null check.
        if (InteractionPoint == null)
        {
            InteractionPoint = transform;
        }
        
        // On becoming inactive hide the interction prompt so we are always in a known state
        BecomeInactive += HideInteractPrompt;
        // Subclasses can subscribe to BecomeActive after base.Start, so the prompt handler is
        // always the first listener to run.
        BecomeActive += DisplayInteractPrompt;
        // Raising BecomeInactive once at start hides any prompt left visible in the scene, so
        // every object begins in the inactive state.
        OnBecomeInactive();
    }

    // On Interaction Begin
    public void OnInteractionBegin()
    {
        // Raise event
        if(InteractionBegin != null)
        {
            InteractionBegin();
        }

        // If the Interaction Begin Squash and Stretch clip has been assigned play it
        if(InteractionBeginSquashStretch != string.Empty)
        {
            // SquashStretch must be assigned whenever a clip name is set, because nothing checks
            // it for null here.
            SquashStretch.PlaySquashStretch(InteractionBeginSquashStretch, true);
        }
    }

    // On Interction Update
    public void OnInteractionUpdate()
    {
        // Raise event
        if(InteractionUpdate != null)
        {
            InteractionUpdate();
        }
    }

    // On Interaction End
    public void OnInteractionEnd()
    {
        // Raise event
        if(InteractionEnd != null)
        {
            InteractionEnd();
        }
    }

    // On Become Active
    public void OnBecomeActive()
    {
        // Raise event
        if(BecomeActive != null)
        {
            BecomeActive();
        }

        // If the Become Active Squash and Stretch clip has been assigned play it
        if(BecomeActiveSquashStretch != string.Empty)
        {
            SquashStretch.PlaySquashStretch(BecomeActiveSquashStretch);
        }

        // If the Become Active Sound has been assigned and the entity has a SoundDirectional component play the audio
        if(BecomeActiveSound != null)
        {
            // A missing RNRSoundFX is logged instead of thrown, so the event and the squash and
            // stretch above still take effect.
            if(dw != null)
            {
                dw.PlaySFX(BecomeActiveSound);
            }
            else
            {
                Debug.LogError(name + " does not have an RNRSoundFX Component, please add one");
            }
        }
    }

    // On Become Inactive
    public void OnBecomeInactive()
    {
        // Raise event
        if(BecomeInactive != null)
        {
            BecomeInactive();
        }
    }

    // On Destroy - static collection - self clean-up
    void OnDestroy()
    {
        InteractableObjects.Remove(this);
    }
    
    // Shows the interaction prompt
    void DisplayInteractPrompt()
    {
        if(InteractPrompt != null)
        {
             InteractPrompt.SetActive( true );
        }    
    }
    
    // Hides the interaction prompt
    void HideInteractPrompt()
    {   
        if(InteractPrompt != null)
        {
            InteractPrompt.SetActive( false );
        }    
    }

    // On Draw Gizmos
    protected virtual void OnDrawGizmos()
    {
        // Draw interaction point
        if(InteractionPoint != null)
        {
            Gizmos.color = Color.blue;
            // The sphere radius is MaxInteractionDistance, so the gizmo shows the reach around the
            // interaction point.
            Gizmos.DrawWireSphere(InteractionPoint.position, MaxInteractionDistance);
        }
    }
}
