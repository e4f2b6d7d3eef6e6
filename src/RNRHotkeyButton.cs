/*
 * Drives one hotkey slot for the player's hotkey item at Index. LateUpdate plays a pop scale from
 * the curve after SetIcon or PopIcon zero the timer; otherwise it holds the base or highlight
 * scale and shows a count for consumables that are not spells. Hovering highlights the slot and
 * moves the parent's indicator. Clicking selects the item into slot A if it is an ability,
 * otherwise slot B. Initialize must run before LateUpdate, since the curve and base scale come
 * from it.
 */
using UnityEngine;

public class RNRHotkeyButton : MonoBehaviour 
{
	public exSprite Icon;
	public exSpriteFont CountLabel;
	
	public int Index = 0;
	
	public float HighlightScale = 1.25f;
	
	private Vector2 _baseScale = Vector2.one;
				
	private Vector2 _highlightScale = new Vector2(1.25f, 1.25f);
	
	private AnimationCurve _popCurve;
	
	private float _popTimer;
	
	private bool _isHighlighted;
	
	public void Initialize(AnimationCurve aPopCurve)
	{
		_popCurve = aPopCurve;
		
		// Doubling the curve's length value starts the timer past the pop range, so no pop plays
		// until SetIcon or PopIcon set it to zero.
		_popTimer = _popCurve.length * 2.0f;
		
		_baseScale = Icon.scale;
	}

	void OnMouseEnter()
	{
		// Hover is ignored while any menu panel is open, and clicks are too.
		if (RNRGameManager.Instance.InputHandler.ActivePanels.Count > 0)
			return;
		
		GlobalData.Instance.IsMouseOverGUI = true;
		
		SendMessageUpwards("SetIndicatorPosition", transform.position);
		
		_isHighlighted = true;
		
		// Pushing the timer far past the curve ends any running pop, so the highlight scale
		// applies at once.
		_popTimer += 1000.0f;

		GlobalData.Player.Actor.PlaySFX(GlobalData.Instance.SFXMenuSelect);
	}
	
	void OnMouseExit()
	{
		GlobalData.Instance.IsMouseOverGUI = false;
		
		SendMessageUpwards("HideIndicator");
		
		_isHighlighted = false;
	}
	
	void OnMouseUpAsButton()
	{
		if (!GlobalData.Instance.IsMouseEnabled || 
			RNRGameManager.Instance.InputHandler.ActivePanels.Count > 0) 
			return;
		
		RNRInventory inv = GlobalData.Player.Inventory;
		INVUsableItem item = GlobalData.Player.Inventory.HotkeyItems[Index];
		
		if (item != null)
		{
			if (item is INVAbility)
				inv.SelectSlotAItem(item.Name);
			else
				inv.SelectSlotBItem(item.Name);
		}
	}
	
	void LateUpdate()
	{	
		if (GlobalData.Player == null) return;
		
		if (Icon.enabled)
		{
			RNRInventoryItem item = GlobalData.Player.Inventory.HotkeyItems[Index];
			
			if (item == null)
			{
				Icon.enabled = false;
				
				return;
			}
			
			// While the timer is below the curve length, the curve value sets both axes. The timer
			// advances with unscaled time, so the pop is unaffected by time scale.
			if (_popTimer < _popCurve.length)
			{
				float xVal = _popCurve.Evaluate(_popTimer);
				
				Vector2 scale = new Vector2(xVal, xVal);
				
				Icon.scale = scale;
				
				_popTimer += GameTimer.DeltaTimeUnscaled;
			}
			else
			{
				Vector2 scale = _isHighlighted ? _highlightScale : _baseScale;
				
				if (Icon.scale != scale)
					Icon.scale = scale;
			}
				
			SetCountLabel();
		}
		else if (CountLabel.enabled)
			CountLabel.enabled = false;
	}
	
	private void SetCountLabel()
	{
		INVConsumable cons = GlobalData.Player.Inventory.HotkeyItems[Index] as INVConsumable;
		INVSpell spell = cons as INVSpell;
		
		if (cons != null && spell == null)
		{
			if (!CountLabel.enabled) CountLabel.enabled = true;
			
			CountLabel.text = cons.Count.ToString();
			CountLabel.Commit();
		}
		else if (CountLabel.enabled) CountLabel.enabled = false;
	}
	
	public void SetIcon(INVUsableItem aItem)
	{
		SetIcon(aItem, true);
	}
	
	public void SetIcon(INVUsableItem aItem, bool aIsPopIcon)
	{
		Icon.enabled = true;
		CountLabel.enabled = true;
		
		Icon.SetSprite(GlobalData.Instance.GUIAtlas, 
			GlobalData.Instance.GUIAtlas.GetIndexByName(aItem.GetGUIIcon()), false);
		
		CountLabel.text = aItem.Count.ToString();
		
		// Passing false updates the sprite and count without replaying the pop.
		if (aIsPopIcon) _popTimer = 0.0f;
		
		Icon.Commit();
		
		CountLabel.Commit();
	}
	
	public void HideIcon()
	{
		Icon.enabled = false;
		CountLabel.enabled = false;	
	}
	
	public void PopIcon()
	{
		_popTimer = 0.0f;
	}
}
