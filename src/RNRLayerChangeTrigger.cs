/*
 * When the player enters the required trigger, moves the player's layer element into the layer
 * named NewLayer.
 */
using UnityEngine;

[RequireComponent(typeof(RNRPlayerTrigger))]
public class RNRLayerChangeTrigger : MonoBehaviour
{
    public string NewLayer = "Ground";

    // Use this for initialization
    private void Start()
    {
        GetComponent<RNRPlayerTrigger>().PlayerEnter += ChangeLayer;
    }

    private void ChangeLayer()
    {
        var layerElement = GlobalData.Player.GetComponent<RNRLayerElement>();
        if (layerElement != null)
        {
            // A player already on NewLayer is left alone, and a player without a layer element is
            // ignored.
            if (layerElement.Layer.Name != NewLayer)
            {
                RNRLayerManager.RemoveElementFromLayer(layerElement);
                RNRLayerManager.AddToManager(layerElement, NewLayer);
            }
        }
    }
}
