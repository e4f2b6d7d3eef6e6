/*
 * When the required RNRInteractableObject reports an interaction, blocks input for StartDelay
 * seconds (0.2 by default), restores it, then plays the take named TakeName.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(RNRInteractableObject))]
public class RNRCutsceneInteractTrigger : MonoBehaviour 
{
    public float StartDelay = 0.2f;
    public string TakeName = string.Empty;
	
	private void Start()
    {
        GetComponent<RNRInteractableObject>().InteractionBegin += BeginCutsceneOnInteract;
	}

    private void BeginCutsceneOnInteract()
    {
        // Each interaction starts its own coroutine, so repeated interactions each play the take.
        StartCoroutine("BeginCutsceneAfterSeconds");
    }

    private IEnumerator BeginCutsceneAfterSeconds()
    {
        RNRGameManager.PreventInput();
        yield return new WaitForSeconds(StartDelay);
        RNRGameManager.ResumeInput();

        AnimatorTimeline.Play(TakeName, false);
    }
}
