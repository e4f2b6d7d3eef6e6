/*
 * Animates the TENTA boss body and its eight tentacles; each tentacle is tied to one slot across
 * Tentacles, MeshesNormal, MeshesCut and Animations. Start shows the uncut meshes, blends in each
 * tentacle's clip and subscribes to its Killed and freeze events. A killed tentacle has its clip
 * stopped and its slot swapped to the cut mesh with particles; freezing pauses a clip and saves
 * its time, and thawing resumes from that time. AllTentaclesKilled fires when the last living
 * tentacle is cut, and RegrowAllTentacles heals and restores every slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNR_BOSS_TENTA_Anim_Controller : MonoBehaviour
{
    //-------------------------------------------------------------------------
    #region Constants
    //-------------------------------------------------------------------------
    public event EventsDelegatesAndEnums.NotifyHandler AllTentaclesKilled = null;
	#endregion
	//-------------------------------------------------------------------------
	#region Instance Fields
    //-------------------------------------------------------------------------
    public Animation Body = null;
    public Animation UpperMouth = null;
    public Animation LowerMouth = null;

    /// <summary>
    /// Replaced in Start by every RNRTENTAEye found in the children, so the inspector value is not
    /// kept.
    /// </summary>
    public RNRTENTAEye[] Eyes = new RNRTENTAEye[] { };

    public string UpperMouthOpenAnim = string.Empty;
    public string LowerMouthOpenAnim = string.Empty;

    /// <summary>
    /// The four slot arrays are read together by index. Start and the event handlers walk indices 0
    /// to 7, so each array needs at least eight entries.
    /// </summary>
    public RNRHealthComponent[] Tentacles = new RNRHealthComponent[8];
    public GameObject[] MeshesNormal = new GameObject[8];
    public GameObject[] MeshesCut = new GameObject[8];
    //-------------------------------------------------------------------------
    public string[] Animations = new string[8];
    //-------------------------------------------------------------------------
    public GameObject CutParticle = null;
    public GameObject FreezeParticle = null;
    //-------------------------------------------------------------------------
    public AudioClip EyeRollSound = null;
	//-------------------------------------------------------------------------
	private RNRSoundFX _soundFX = null;
    /// <summary>
    /// Clip time per slot, saved when a tentacle freezes and restored when it thaws.
    /// </summary>
    private float[] _animTimes = new float[8];
    /// <summary>
    /// Starting local position of each tentacle, captured in Start and re-applied in Update.
    /// </summary>
    private Vector3[] _tentaclePositions = new Vector3[8];
    /// <summary>
    /// Frozen tentacle transforms and their positions, kept in parallel and removed together when a
    /// tentacle thaws.
    /// </summary>
    private List<Transform> _frozenTentacles = new List<Transform>();
    private List<Vector3> _frozenPositions = new List<Vector3>();
    #endregion
    //-------------------------------------------------------------------------
    #region MonoBehavior Methods
    //-------------------------------------------------------------------------
    public int ActiveTentacleCount
	{
		get
		{
            // Counts tentacles with hit points above zero; every Tentacles entry must be non-null
            // here.
            int tentacleCount = 0;
            for (int i = 0; i < Tentacles.Length; ++i )
            {
                if (Tentacles[i].HitPoints > 0)
                {
                    tentacleCount++;
                }
            }

            return tentacleCount;
		}
	}
	//-------------------------------------------------------------------------
	void Start()
	{
        // Eyes and _soundFX are fetched here, so RollEyes depends on Start having run.
        Eyes = GetComponentsInChildren<RNRTENTAEye>();
        _soundFX = GetComponent<RNRSoundFX>();
		
        // Sized to Tentacles.Length, but the loop below always walks eight slots.
        _tentaclePositions = new Vector3[Tentacles.Length];
        for (int i = 0; i < 8; ++i)
        {
            GameObject meshNormal = MeshesNormal[i];
            GameObject meshCut = MeshesCut[i];
            RNRHealthComponent tentacle = Tentacles[i];
            string animName = Animations[i];
			
            // Null entries are skipped here. Only slots with a tentacle get events, a saved
            // position and a blended clip.
            if(meshNormal != null)
            {
                meshNormal.gameObject.SetActive(true);
            }

            if(meshCut != null)
            {
                meshCut.gameObject.SetActive(false);
            }

            if(tentacle != null)
            {
                // Order matters: PauseTentacleAnim stops the clip and colliders first, then
                // CutTentacle swaps the meshes and checks for the last kill.
                tentacle.Killed += PauseTentacleAnim;
                tentacle.Killed += CutTentacle;
                tentacle.FreezeApplied += FreezeTentacle;
                tentacle.FreezeRemoved += UnfreezeTentacle;
                _tentaclePositions[i] = tentacle.transform.localPosition;
                // Blend fades each tentacle's clip in on the shared Body animation, so the clips
                // play together.
                Body.Blend(animName);
            }
        }
	}

    //-------------------------------------------------------------------------
    private void PauseTentacleAnim()
    {
        for(int i = 0; i < 8; ++i)
        {
            RNRHealthComponent tentacle = Tentacles[i];
            GameObject meshNormal = MeshesNormal[i];
            // Zero hit points with the normal mesh still active marks a tentacle that has died but
            // is not yet cut. Tentacles that were already cut are skipped on later calls.
            if(tentacle.HitPoints == 0 && meshNormal.activeSelf)
            {
                Body.Stop(Animations[i]);

                Collider[] colliders = tentacle.GetComponentsInChildren<Collider>();
                for(int j = 0; j < colliders.Length; ++j)
                {
                    colliders[j].enabled = false;
                }

                // A frozen tentacle is cut right away. The CutTentacle handler that follows on
                // Killed then finds its normal mesh inactive and skips it.
                if(tentacle.IsFrozen)
                {
                    CutTentacle();
                }
            }
        }
    }
    //-------------------------------------------------------------------------
    private void FreezeTentacle()
    {
		// Runs for any tentacle's FreezeApplied but scans all slots, so every tentacle whose
		// freeze HP is gone and whose clip is still playing gets paused.
		for(int i = 0; i < 8; ++i)
        {
            RNRHealthComponent tentacle = Tentacles[i];
			
            if(tentacle.FreezeHP == 0 && Body.IsPlaying(Animations[i]))
            {
                // Saving the clip time lets UnfreezeTentacle resume from the same pose rather than
                // from the start.
                _animTimes[i] = Body[Animations[i]].time;
                Body.Stop(Animations[i]);
                _frozenTentacles.Add(tentacle.transform);
                _frozenPositions.Add(tentacle.transform.localPosition);
            }
        }
    }
    //-------------------------------------------------------------------------
    private void UnfreezeTentacle()
    {
		for(int i = 0; i < 8; ++i)
        {
            RNRHealthComponent tentacle = Tentacles[i];
			
            // Resumes only living slots that have thawed and are not playing, restoring the saved
            // clip time before blending back in.
            if(tentacle.HitPoints > 0 && tentacle.FreezeHP > 0 && !Body.IsPlaying(Animations[i]))
            {
                Body[Animations[i]].time = _animTimes[i];
                Body.Blend(Animations[i]);

                // Stepping j back after RemoveAt keeps the next entry from being skipped, and
                // clears any duplicate entries for this transform.
                for(int j = 0; j < _frozenTentacles.Count; ++j)
                {
                    Transform frozenTentacle = _frozenTentacles[j];
                    if(frozenTentacle == tentacle.transform)
                    {
                        _frozenTentacles.RemoveAt(j);
                        _frozenPositions.RemoveAt(j);
                        j--;
                    }
                }
            }
        }
    }
    //-------------------------------------------------------------------------
    void CutTentacle()
    {
        // Cuts every tentacle that has died but still shows its normal mesh, and counts those
        // still alive.
        int tentacleCount = 0;
        bool anyCut = false;
        for(int i = 0; i < 8; ++i)
        {
            RNRHealthComponent tentacle = Tentacles[i];
            GameObject meshNormal = MeshesNormal[i];

            if (tentacle.HitPoints == 0 && meshNormal.activeSelf)
            {
                KillTentacle(tentacle);
                anyCut = true;
            }
            else if (tentacle.HitPoints > 0)
            {
                tentacleCount++;
            }
        }

        // Fires only when this call cut at least one tentacle and none remain alive; later calls
        // that cut nothing do not raise it again.
        if(anyCut && tentacleCount == 0 && AllTentaclesKilled != null)
        {
            AllTentaclesKilled();
        }
    }
	//-------------------------------------------------------------------------
	public void RegrowAllTentacles()
	{
		// Regrows every slot, living or not. Each call heals to full, restarts the clip and swaps
		// back to the normal mesh.
		for(int i = 0; i < Tentacles.Length; i++)
		{
            RegrowTentacle(Tentacles[i]);
		}
	}
	//-------------------------------------------------------------------------
	private void KillTentacle(RNRHealthComponent aTentacle)
	{
        SetTentacleState(aTentacle, false);
	}

    //-------------------------------------------------------------------------
	private void RegrowTentacle(RNRHealthComponent aTentacle)
	{
        SetTentacleState(aTentacle, true);
	}
    //-------------------------------------------------------------------------
    private void SetTentacleState(RNRHealthComponent aTentacle, bool aState)
    {
        // Finds the slot of aTentacle. If it is not in Tentacles, index stays 0 and slot 0's
        // meshes are changed.
        int index = 0;
        for(int i = 0; i < Tentacles.Length; i++)
		{
			if(Tentacles[i] == aTentacle)
			{
				index = i;
				break;
			}
		}

        // Frozen tentacles burst with FreezeParticle, all others with CutParticle.
        GameObject particle = aTentacle.IsFrozen ? FreezeParticle : CutParticle;
        Collider[] colliders = aTentacle.GetComponentsInChildren<Collider>();
        // When regrowing, the healing and blending repeat once per collider, and a tentacle with
        // no colliders is neither healed nor blended. When cutting, one particle spawns at each
        // collider.
        for(int i = 0; i < colliders.Length; ++i)
        {
            Collider collider = colliders[i];
            if(aState)
            {
                aTentacle.HealDamage(aTentacle.MaxHP);
                Body.Blend(Animations[index]);


                // Clears a lingering freeze so the regrown tentacle's clip is not left paused.
                if(aTentacle.IsFrozen)
                {
                    aTentacle.OnFreezeRemoved();
                }
            }
            else if(particle != null)
            {
                Instantiate(particle, collider.transform.position, collider.transform.rotation);
            }

            // Colliders follow the state: off for a cut tentacle, on for a regrown one.
            collider.enabled = aState;
        }

        // Swaps the slot to the cut mesh when killed, or back to the normal mesh when regrown. The
        // active normal mesh is what CutTentacle and PauseTentacleAnim test to tell that a slot is
        // uncut.
        MeshesNormal[index].gameObject.SetActive(aState);
        MeshesCut[index].gameObject.SetActive(!aState);

        // A cut tentacle stops being attachable for lightning, and regrowing makes it attachable
        // again.
        RNRLightningInteractable interactable = Tentacles[index].GetComponent<RNRLightningInteractable>();
        if(interactable != null)
        {
            interactable.IsAttachable = aState;
        }

        // Every cut or regrow rolls the eyes, then resumes any living, thawed tentacle whose clip
        // is stopped.
        RollEyes();
        UnfreezeTentacle();
    }

    //-------------------------------------------------------------------------
	public void EnableTentacles()
	{
        // Bulk toggle of each tentacle's health component and colliders, separate from the cut and
        // regrow path; meshes and clips are left alone.
        SetTentacleState(true);
	}
	
	//-------------------------------------------------------------------------
	public void DisableTentacles()
	{
        SetTentacleState(false);
	}

	//-------------------------------------------------------------------------
	private void SetTentacleState(bool aState)
	{
		for(int i = 0; i < Tentacles.Length; i++)
		{
			RNRHealthComponent tentacle = Tentacles[i];
			tentacle.enabled = aState;
			
            Collider[] colliders = tentacle.GetComponentsInChildren<Collider>();
            for(int j = 0; j < colliders.Length; ++j)
            {
                colliders[j].enabled = aState;
            }
		}
	}

    //-------------------------------------------------------------------------
    public void RollEyes()
    {
        // Eyes is filled in Start, so a call made before Start runs rolls no eyes.
        for (int i = 0; i < Eyes.Length; ++i)
        {
            Eyes[i].BeginEyeRoll();
        }

        // No sound plays when EyeRollSound is unset, and a missing RNRSoundFX is only logged.
        if (EyeRollSound != null)
        {
            if (_soundFX != null)
            {
                _soundFX.PlaySFX(EyeRollSound);
            }
            else
            {
                
                Debug.LogError(name + " does not have an RNRSoundFX Component, please add one"); 
            }
        }
    }

    //-------------------------------------------------------------------------
    public void OpenMouthUpper()
    {
        PlayAnim(UpperMouth, UpperMouthOpenAnim, true);
    }

    //-------------------------------------------------------------------------
    public void OpenMouthLower()
    {
        PlayAnim(LowerMouth, LowerMouthOpenAnim, true);
    }    

    //-------------------------------------------------------------------------
    public void CloseMouthUpper()
    {
        PlayAnim(UpperMouth, UpperMouthOpenAnim, false);
    }

    //-------------------------------------------------------------------------
    public void CloseMouthLower()
    {
        PlayAnim(LowerMouth, LowerMouthOpenAnim, false);
    }

    //-------------------------------------------------------------------------
    private void PlayAnim(Animation aAnimation, string aAnimName, bool aIsPlayForward)
    {
        // Playing backwards starts at the clip's end with speed -1, so closing runs the open clip
        // in reverse.
        AnimationState anim = aAnimation[aAnimName];
        if (aIsPlayForward)
        {
            anim.speed = 1f;
            anim.time = 0f;
        }
        else
        {
            anim.speed = -1f;
            anim.time = anim.length;
        }

        aAnimation.Play(aAnimName);
    }
    
    //-------------------------------------------------------------------------
    void Update()
    {
        // Resets each tentacle to the local position captured in Start, every frame; every
        // Tentacles entry must be non-null.
        for(int i = 0; i < Tentacles.Length; i++)
        {
            Tentacles[i].transform.localPosition = _tentaclePositions[i];

        }
    }

	#endregion
}
