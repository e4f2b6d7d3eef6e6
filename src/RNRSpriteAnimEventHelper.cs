/*
 * Receives sprite animation events by method name and forwards them to the Actor, Phoenix, tree
 * pod or squash-stretch animator assigned on this object. Actor calls log an error when no actor
 * is found. Phoenix and tree pod calls do nothing when unassigned.
 */
using UnityEngine;

/// <summary>
/// Class for creating a stand alone object to handle animation events from 
/// sprite animations
/// </summary>
public class RNRSpriteAnimEventHelper : MonoBehaviour
{
    public RNRActor Actor;
    public RNRPhoenix Phoenix;
    public RNR_MON_Tree_Pod_Anim_Controller TreePod;
    public RNRSquashStretchAnimator SquashStretch;

    /// <summary>
    /// If no actor is set in the inspector, the nearest one up the hierarchy is used, which allows
    /// the helper to sit on a child sprite object.
    /// </summary>
    private void Start()
    {
        if (Actor == null)
            Actor = UnityHelper.GetComponentUpward<RNRActor>(transform);
    }

    public void SetAnimationState(string aStateName)
    {
        if (Actor != null)
        {
            Actor.SetAnimationState(aStateName);
        }
        else
        {
            Debug.LogError("Animation State Setting event failed");
        }
    }

    public void PlaySFX(AudioClip aClip)
    {
        if (Actor != null)
        {
            Actor.PlaySFX(aClip);
        }
        else
        {
            Debug.LogError("Sound playing event failed");
        }
    }

    public void PlayChildSFX(AudioClip aClip)
    {
        if (Actor != null)
        {
            Actor.PlayChildSFX(aClip);
        }
        else
        {
            Debug.LogError("Child Sound playing event failed");
        }
    }

    /// <summary>
    /// Both squash-stretch events require SquashStretch to be assigned. The second argument is
    /// false here and true in ForceSquashStretch.
    /// </summary>
    public void PlaySquashStretch(string aAnimName)
    {
        SquashStretch.PlaySquashStretch(aAnimName, false);
    }
    
    public void ForceSquashStretch(string aAnimName)
    {
        SquashStretch.PlaySquashStretch(aAnimName, true);
    }

    /// <summary>
    /// Spawns at this helper's position with no rotation. A missing prefab is ignored.
    /// </summary>
    public void SpawnObject(GameObject aPrefab)
    {
        if (aPrefab != null)
        {
            Instantiate(aPrefab, transform.position, Quaternion.identity);
        }
    }

    public void SetFlightState()
    {
        if (Phoenix == null)
            return;

        Phoenix.SetFlightState();
    }

    public void SetFireballState()
    {
        if (Phoenix == null)
            return;

        Phoenix.SetFireballState();
    }

    public void BeginFireParticles()
    {
        if (Phoenix == null)
            return;

        Phoenix.BeginFireParticles();
    }
    
    public void SetFlapState()
    {
        if (Phoenix == null)
            return;

        Phoenix.SetFlapState();
    }

    /// <summary>
    /// Resets the actor's rotation, not the helper's own.
    /// </summary>
    public void SetZeroRotation()
    {
        if (Actor != null)
            Actor.transform.rotation = Quaternion.identity;
    }

    public void UpdateThrobCount()
    {
        if (TreePod != null)
            TreePod.UpdateThrobCount();
    }

    public void CompletePodOpen()
    {
        if (TreePod != null)
            TreePod.CompletePodOpen();
    }
}
