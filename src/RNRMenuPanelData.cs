/*
 * Asset holding one reference per UI panel object, from the main menu to options, so code holding
 * this asset can reach each panel by field name.
 */
using UnityEngine;

public class RNRMenuPanelData : ScriptableObject
{
    public GameObject MainMenuPanel = null;
    public GameObject NewGamePanel = null;
    public GameObject DialogPanel = null;
    public GameObject ControlsPanel = null;
    public GameObject ConversationPanel = null;
    public GameObject InventoryPanel = null;
    public GameObject LoadGamePanel = null;
    public GameObject MapPanel = null;
    public GameObject PauseGamePanel = null;
    public GameObject ShopPanel = null;
    public GameObject TransactionPanel = null;
    public GameObject OptionsPanel = null;
}
