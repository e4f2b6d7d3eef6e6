/*
 * Queues top-of-screen messages and shows them one at a time in a fixed number of stacked slots.
 * AddMessage, usable from anywhere through the static instance set in Awake, appends to
 * PendingMessages. While the queue is not empty, Update fills the first free slot every
 * DisplayInterval with a new RNRUIMessage built from the oldest entry. A slot frees itself when
 * its message destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Created whenever we need to display something like new item recieved to the top
/// of the screen
/// </summary>
public class RNRPendingUIMessage
{
    public string Icon = string.Empty;
    public string Text = string.Empty;
}

/// <summary>
/// Handles all active ui messages
/// </summary>
public class RNRUIMessageHandler : MonoBehaviour
{
    public GameObject MessagePrefab                 = null;
    public RNRUIMessage[] Messages                  = new RNRUIMessage[3];
    public int MaxMessageCount                      = 3;
    public Transform Anchor                         = null;
    public float DownOffset                         = 25f;
    public List<RNRPendingUIMessage> PendingMessages    = new List<RNRPendingUIMessage>();
    public string NewItemMessage                    = "New Item";
    public float DisplayInterval                    = 0.25f;

    private float _timer                            = 0f;

    void Start()
    {
        // Replaces the inspector array, so MaxMessageCount alone decides the slot count.
        Messages = new RNRUIMessage[MaxMessageCount];
        for (int i = 0; i < Messages.Length; ++i)
        {
            Messages[i] = null;
        }
    }

	public void SetupHUDEvents(RNRPlayer aPlayer)
    {
    }

    public void RemoveHUDEvents(RNRPlayer aPlayer)
    {
    }

    /// <summary>
    /// Called from the item when player picks up an item
    /// </summary>
    /// <param name="aItem"></param>
    public void DisplayItemNotification(RNRInventoryItem aItem)
    {
        AddMessage(aItem.GetGUIIcon(), NewItemMessage);
    }

    private static RNRUIMessageHandler _instance = null;

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        if (PendingMessages.Count == 0)
        {
            return;
        }

        if (_timer > DisplayInterval)
        {
            DisplayNextMessage();
        }
        _timer += Time.deltaTime;
    }

    private void DisplayNextMessage()
    {
        _timer = 0f;
        for (int i = 0; i < Messages.Length; ++i)
        {
            RNRUIMessage msg = Messages[i];
            // A destroyed RNRUIMessage compares equal to null, so slots free up on their own; when
            // all are busy, the timer still resets and the queue waits another interval.
            if (msg == null && PendingMessages.Count > 0)
            {
                DisplayMessage(i, PendingMessages[0]);
                break;
            }
        }

    }

    private void DisplayMessage(int aIndex, RNRPendingUIMessage aPendingMessage)
    {
        // Each slot is DownOffset lower than the last: with 25, slot 2 sits 50 units below the
        // anchor.
        Vector3 position = Anchor.transform.position + (Vector3.down * DownOffset * aIndex);
        RNRUIMessage message = (Instantiate(MessagePrefab, position, Quaternion.identity) as GameObject).GetComponent<RNRUIMessage>();
        message.Display(GlobalData.Instance.GUIAtlas, aPendingMessage.Icon, aPendingMessage.Text, position);
        Messages[aIndex] = message;

        // The queue is first in, first out.
        PendingMessages.RemoveAt(0);
    }

    /// <summary>
    /// Static interface for adding messages from whereever
    /// </summary>
    /// <param name="aIcon"></param>
    /// <param name="aText"></param>
    public static void AddMessage(string aIcon, string aText)
    {
        RNRPendingUIMessage message = new RNRPendingUIMessage();
        message.Icon = aIcon;
        message.Text = aText;

        // Needs an RNRUIMessageHandler to have run Awake first; with several, the last one
        // awakened receives the messages.
        _instance.PendingMessages.Add(message);
    }
}
