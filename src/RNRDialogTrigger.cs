/*
 * Opens a dialog prompt with this object's image, text ID, receiver and message when the required
 * RNRInteractableObject finishes an interaction.
 */
using UnityEngine;

[RequireComponent(typeof(RNRInteractableObject))]
public class RNRDialogTrigger : MonoBehaviour
{
    public GameObject Reciever = null;
    public string Image = string.Empty;
    public string TextID = string.Empty;
    public string Message = string.Empty;

    private void Start()
    {
        GetComponent<RNRInteractableObject>().InteractionEnd += RNRDialogTrigger_InteractionEnd;
    }

    private void RNRDialogTrigger_InteractionEnd()
    {
        RNRGameManager.OpenDialogPrompt(Image, TextID, Reciever, Message);
    }
}
