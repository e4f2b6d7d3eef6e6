/*
 * Keeps a set of layer elements out of the layer manager while the linked section changes state.
 * It removes them when the section signals the start of a change. When the change completes, it
 * puts each one back at its StartLayerName, but only if the section's new state name is one of
 * ActiveStates. The handlers are subscribed in Start, so nothing happens when Section is
 * unassigned.
 */
using UnityEngine;

public class RNRCrystalDungeonLayerHelper : MonoBehaviour
{
    public RNRCrystalDungeonSection Section;
    public RNRLayerElement[] LayerElements = new RNRLayerElement[0];
    public string[] ActiveStates = new string[0];

    void Start()
    {
        if (Section != null)
        {
            Section.StateChangeBegin += new EventsDelegatesAndEnums.NotifyHandler(HandleBeginChanges);
            Section.StateChangeComplete += new EventsDelegatesAndEnums.NotifyHandler(HandleEndChanges);
        }
    }

    private void HandleBeginChanges()
    {
        for (int i = 0; i < LayerElements.Length; i++)
        {
            RNRLayerElement element = LayerElements[i];
            if (element != null)
            {
                RNRLayerManager.RemoveElementFromLayer(element);
            }
        }
    }

    private void HandleEndChanges()
    {
        // Verify Active 
        bool isactive = false;
        for (int i = 0; i < ActiveStates.Length; i++)
        {
            string state = ActiveStates[i];
            // Both sides are lowercased, so "Open" matches "open". An empty ActiveStates leaves
            // the elements removed after every change.
            if (Section.ActiveStateName.ToLower() == state.ToLower())
            {
                isactive = true;
                break;
            }
        }

        if (isactive)
        {
            for (int i = 0; i < LayerElements.Length; i++)
            {
                RNRLayerElement element = LayerElements[i];
                if (element != null)
                {
                    RNRLayerManager.AddToManager(element, element.StartLayerName);
                }
            }
        }
    }

}
