using UnityEngine;

/// <summary>
/// One selectable entry of an RNRMenuPanel. The panel drives it: it gathers and initializes its
/// items, moves the selection along the Select*Item neighbours and clicks the selected one.
/// </summary>
public class RNRMenuItem : MonoBehaviour 
{
	public string Name = string.Empty;
	public string TextID = string.Empty;
	public string TooltipID = string.Empty;
	
	public exSpriteFont SpriteFont;
	public GameObject SelectedHighlight;
	
	public RNRMenuItem SelectUpItem;
	public RNRMenuItem SelectDownItem;
	public RNRMenuItem SelectLeftItem;
	public RNRMenuItem SelectRightItem;
	
	[HideInInspector]
	public RNRMenuPanel Panel;
	
	public event EventsDelegatesAndEnums.MenuItemEventHandler Selected;
	public event EventsDelegatesAndEnums.MenuItemEventHandler Deselected;
	public event EventsDelegatesAndEnums.MenuItemEventHandler Clicked;
	
	/// <summary>
	/// Where the panel's selection pointer sits while this item is selected.
	/// </summary>
	public Vector3 PointerPosition { get { return transform.position; } }
	
	/// <summary>
	/// An item with no Name is known by its object's name; the highlight starts hidden.
	/// </summary>
	public void Initialize()
	{
		if(Name == string.Empty)
			Name = gameObject.name;
		
		if(SpriteFont == null)
			SpriteFont = GetComponentInChildren<exSpriteFont>();
		
		if(SelectedHighlight != null)
			SelectedHighlight.SetActive(false);
	}
	
	public void OnSelected()
	{
		if(SelectedHighlight != null)
			SelectedHighlight.SetActive(true);
		
		if(Selected != null)
			Selected(this);
	}
	
	public void OnDeselected()
	{
		if(SelectedHighlight != null)
			SelectedHighlight.SetActive(false);
		
		if(Deselected != null)
			Deselected(this);
	}
	
	public void OnClicked()
	{
		if(Clicked != null)
			Clicked(this);
	}
	
	/// <summary>
	/// Items without a TextID keep the text their panel writes into them.
	/// </summary>
	public void UpdateLocalization()
	{
		if(SpriteFont == null || TextID == string.Empty)
			return;
		
		SpriteFont.text = GlobalData.GetLocalizedString(TextID);
		SpriteFont.Commit();
	}
}
