/*
 * Delegate signatures for the game's events. They cover bare notifications, float changes, game
 * objects, actors, AI behaviors, targets, damage info, healed amounts, inventory items, equipping,
 * hotkey assignment, menu items and panels, and mouse scroll wheel movement.
 */
using UnityEngine;

namespace EventsDelegatesAndEnums
{
	public delegate void NotifyHandler();
	public delegate void ChangeFloat( float aValue );
	public delegate void GameObjectEventHandler( GameObject aGameObject );
	public delegate void ActorEventHandler( RNRActor aActor );
	public delegate void BehaviorEventHandler( RNRAIBehavior aBehavior );
	public delegate void TargetEvent( RNRTargetable aTargetable );
	public delegate void DamageEvent( RNRDamageInfo aDamageInfo );
	public delegate void DamageHealed( int aAmount );
	public delegate void ItemEvent( RNRInventoryItem aItem );
	public delegate void ItemEquipped( INVUsableItem aItem );
	/// <summary>
	/// Pairs a hotkey slot index with the usable item assigned to it.
	/// </summary>
	public delegate void HotkeyAssignment( int aHotkeyIndex, INVUsableItem aItem );
	public delegate void MenuItemEventHandler( RNRMenuItem aItem );
	public delegate void MenuPanelChanged( RNRMenuPanel aNextPanel );
	public delegate void MouseScrollWheelAction( int aNotches );
}
