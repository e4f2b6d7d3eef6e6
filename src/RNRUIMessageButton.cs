/*
 * Relays Unity mouse callbacks on this object's collider as named messages to itself and its
 * parents. An empty name turns that event off, and DontRequireReceiver avoids an error when
 * nothing handles the message.
 */
using UnityEngine;

/// <summary>
/// Catches mouse events and sends them to parent
/// </summary>
public class RNRUIMessageButton : MonoBehaviour
{
    public string MouseUpAsButtonMessage    = string.Empty;
    public string MouseEnterMessage         = string.Empty;
    public string MouseExitMessage          = string.Empty;

    private void OnMouseEnter()
    {
        if (MouseEnterMessage != string.Empty)
        {
            SendMessageUpwards(MouseEnterMessage, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnMouseExit()
    {
        if (MouseExitMessage != string.Empty)
        {
            SendMessageUpwards(MouseExitMessage, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Unity calls this only when the button is released over the same collider it was pressed on.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        if (MouseUpAsButtonMessage != string.Empty)
        {
            SendMessageUpwards(MouseUpAsButtonMessage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
