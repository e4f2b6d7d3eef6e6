/*
 * Base behaviour for menu panels. A panel gathers its child menu items and moves the selection
 * through each item's left, right, up and down links. Start runs a fixed order: point child
 * sprites at the UI camera, gather items, let subclasses initialise, localise, select the first
 * item, then open. Selection changes only while this panel is the game manager's active panel.
 * Closing pops the top panel, destroys this object, and restores normal time once no panels
 * remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRMenuPanel : MonoBehaviour 
{
	public string FirstItemSelected = string.Empty;
	public List<RNRMenuItem> MenuItems = new List<RNRMenuItem>();
	public string PanelName = string.Empty;
	public exSpriteFont TitleLabel;
	public string TitleTextID = string.Empty;
	public RNRSpriteFontLayout Tooltip;	
	public RNRMenuItem SelectedItem;
	public Transform SelectionPointer;
	public bool IsActive = false;
	public bool IsAllowSelectionChange = true;

	public AudioClip OpenSFX;
	public AudioClip CloseSFX;
	public AudioClip CancelSFX;
	public AudioClip SelectSFX;
	public AudioClip ConfirmSFX;
	public AudioClip UnableSFX;
	
	protected RNRSoundFX _soundFX;
	
	protected virtual void Start () 
	{
		_soundFX = GetComponent<RNRSoundFX>();
		
		AssignSpriteCamera();
		// Items must be gathered before localisation and first selection, because both read
		// MenuItems.
		FindMenuItems();
		
		if(SelectionPointer != null)
			SelectionPointer.gameObject.SetActive(false);
	
		InitializePanel();
		UpdateLocalization();
		SelectFirstItem();
		
		OpenPanel();
	}
	
	public void AssignSpriteCamera()
	{
		exSprite[] sprites = GetComponentsInChildren<exSprite>(true);
		foreach(exSprite sprite in sprites)
		{
			if(sprite.renderCamera != GlobalData.UIManager.Camera)
				sprite.renderCamera = GlobalData.UIManager.Camera;
		}
	}
	
	protected virtual void InitializePanel()
	{
	}
	
	protected void FindMenuItems()
	{
		// Clearing first keeps repeated calls from adding items twice. Inactive children are
		// included, and each item gets a reference back to this panel.
		MenuItems.Clear();	
		RNRMenuItem[] items = GetComponentsInChildren<RNRMenuItem>(true);
		foreach(RNRMenuItem item in items)
		{
			item.Initialize();
			item.Panel = this;
			MenuItems.Add(item);
		}
	}
	
	public void SelectFirstItem()
	{
		if(FirstItemSelected != string.Empty)
		{	
			RNRMenuItem firstSelectedItem = GetMenuItem(FirstItemSelected);
		
			if(firstSelectedItem != null)
				SelectMenuItem(firstSelectedItem);
		}
	}
	
	public virtual void OpenPanel()
	{
		IsActive = true;

		if(_soundFX != null)
			_soundFX.PlaySFX(OpenSFX);
	}
	
	protected virtual void Update()
	{
		// The pointer follows the selected item only after something reactivates it, since Start
		// hides it.
		if(SelectionPointer != null && SelectionPointer.gameObject.activeSelf == true && SelectedItem != null)
			SelectionPointer.position = SelectedItem.PointerPosition;		
	}
	
	public virtual void OnMenuLeft()
	{
		if(SelectedItem != null && SelectedItem.SelectLeftItem != null)		
			SelectMenuItem(SelectedItem.SelectLeftItem);		
	}
	
	public virtual void OnMenuRight()
	{
		if(SelectedItem != null && SelectedItem.SelectRightItem != null)		
			SelectMenuItem(SelectedItem.SelectRightItem);
	}
	public virtual void OnMenuUp()
	{
		if(SelectedItem != null && SelectedItem.SelectUpItem != null)
			SelectMenuItem(SelectedItem.SelectUpItem);	
	}
	
	public virtual void OnMenuDown()
	{
		if(SelectedItem != null && SelectedItem.SelectDownItem != null)		
			SelectMenuItem(SelectedItem.SelectDownItem);		
	}
	
	public virtual void OnMenuConfirm()
	{
		if(SelectedItem != null)
		{
			SelectedItem.OnClicked();
		}
		
		_soundFX.PlaySFX(ConfirmSFX);
	}
	
	public virtual void OnMenuCancel()
	{
		ClosePanel();
	}
	
	public virtual void HandleCustomInput()
	{
	}
	
	public void SelectMenuItem(RNRMenuItem aItem)
	{
		if(!IsAllowSelectionChange)
			return;

		// Calls are ignored while another panel is active or when the item is already selected, so
		// deselect, select and sound do not fire needlessly.
		if(RNRGameManager.ActiveMenuPanel != this || SelectedItem == aItem)
			return;
		
		if(SelectedItem != null)
			SelectedItem.OnDeselected();
				
		SelectedItem = aItem;
		
		if(SelectedItem != null)
		{
			SelectedItem.OnSelected();		
			DisplayTooltip();
			
			_soundFX.PlaySFX(SelectSFX);
		}
	}
	
	public RNRMenuItem GetMenuItem(string aItemName)
	{
		for(int i = 0; i < MenuItems.Count; ++i)
		{
			RNRMenuItem item = MenuItems[i];
			
			// Returns the first item whose Name matches, or null. Duplicate names resolve to the
			// earliest item gathered into MenuItems.
			if(item.Name == aItemName)
				return item;
		}
		
		return null;
	}
	
	public virtual void DisplayTooltip()
	{
		if(Tooltip == null)
			return;
		
		// An item without a tooltip ID shows a not-found message with its name instead of
		// localized text.
		if(SelectedItem != null && SelectedItem.TooltipID != string.Empty)
		{	
			Tooltip.SetText(GlobalData.GetLocalizedString(SelectedItem.TooltipID));
		}
		else
		{
			Tooltip.SetText("Tooltip for " + (SelectedItem != null ? SelectedItem.Name : string.Empty) + " Menu Item Not Found!");
		}
	}
	
	public virtual void UpdateLocalization()
	{
		if(TitleLabel != null)
		{
			TitleLabel.text = GlobalData.GetLocalizedString(TitleTextID);
			TitleLabel.Commit();
		}
		
		for(int i = 0; i < MenuItems.Count; ++i)
		{
			RNRMenuItem menuItem = MenuItems[i];
		
			if(menuItem != null)
				menuItem.UpdateLocalization();
		}
	}
	
	public virtual void LoadNextPanel()
	{
	}
	
	public virtual void ReopenPanel()
	{
	}
	
	protected void ReturnToPreviousMenu(RNRMenuItem aItem)
	{
		ClosePanel();
	}
	
	public virtual void ClosePanel()
	{
		RNRGameManager.RemoveTopPanel();
		
		if(_soundFX != null && CloseSFX != null)
			_soundFX.PlaySFX(CloseSFX);
	
		Destroy(gameObject);
		
		// The count is read after RemoveTopPanel, so it counts only the panels left after this
		// one. timeScale returns to 1 only when none remain.
		if(RNRGameManager.Instance.InputHandler.ActivePanels.Count == 0)
		{
			Time.timeScale = 1.0f;
		}
	}
	
	public void PlayUnableSFX()
	{
		_soundFX.PlaySFX(UnableSFX);
	}
}
