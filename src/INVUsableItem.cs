/*
 * Provides shared behaviour for usable items. It declares five notify events, each with an On…
 * raiser that does nothing when there are no listeners. SetupItemValues attaches default handlers
 * for the equip sound, the use flash, facing and a squash animation. GetSpawnDirection picks which
 * way a use is aimed. ForceEndItemUse by default only raises ItemEnded.
 */
using System;
using UnityEngine;

/// <summary>
/// Handles things common to all usable items, abilities and consumables.
/// </summary>
[Serializable]
public class INVUsableItem : RNRInventoryItem
{
    public event EventsDelegatesAndEnums.NotifyHandler Equipped;
    public event EventsDelegatesAndEnums.NotifyHandler UnEquipped;
    public event EventsDelegatesAndEnums.NotifyHandler ItemBegan;
    public event EventsDelegatesAndEnums.NotifyHandler ItemUsed;
    public event EventsDelegatesAndEnums.NotifyHandler ItemEnded; 
		
	public bool IsFlashOnUse;
	public AudioClip EquipSound;
	public float MoveSpeed = 20.0f;
	public bool IsSetFacing = true;
    public Color UseColor = Color.yellow;
	public string UseSquashAnim = string.Empty;

	/// <summary>
	/// Each call attaches the handlers again, so it must run once per item. BeginUse runs before
	/// PlayUseSquashAnim because delegates fire in subscription order.
	/// </summary>
	public override void SetupItemValues()
	{
		base.SetupItemValues();
		Equipped += PlayEquipSound;
		ItemBegan += BeginUse;
        ItemBegan += PlayUseSquashAnim;
        ItemUsed += SetBestFacing;
    }

	private void PlayEquipSound()
	{
		AudioClip equipSound = GlobalData.Instance.SFXEquip;
		// Equips made while the player is loading play no sound.
		if (equipSound != null && !GlobalData.Player.IsLoadingPlayer)
			GlobalData.Player.audio.PlayOneShot(equipSound);
	}

	private void BeginUse()
    {
        if (IsFlashOnUse)
        {
            GlobalData.Player.FlashColor(UseColor);
        }

		if (IsSetFacing)
		{
			GlobalData.Player.ForceSetFacingDirection(GetSpawnDirection());
		}
    }

	protected void PlayUseSquashAnim()
	{
        // An empty name means no squash animation.
        if (UseSquashAnim != string.Empty)
        {
			GlobalData.Player.Actor.PlaySquashStretch(UseSquashAnim, true);
        }
	}

	/// <summary>
	/// ItemBegan snaps facing with ForceSetFacingDirection, while this ItemUsed handler only sets
	/// the desired facing.
	/// </summary>
	private void SetBestFacing()
	{
		if (IsSetFacing)
		{
			GlobalData.Player.SetDesiredFacingDirection(GetSpawnDirection());
		}
	}
	
	public void OnEquip()
	{
		if (Equipped != null)
		{
			Equipped();
		}
	}
	
	public void OnUnequip()
	{
		if (UnEquipped != null)
		{
			UnEquipped();
		}
	}
	
	public void OnItemBegan()
	{
		if (ItemBegan != null)
		{
			ItemBegan();
		}
	}
	
	public void OnItemUsed()
	{
		if (ItemUsed != null)
		{
			ItemUsed();
		}
	}
	
	public void OnItemEnded()
	{
		if (ItemEnded != null)
		{
			ItemEnded();
		}
	}

    protected Vector3 GetSpawnDirection()
    {
        // Priority: the current target first, then a held mouse button, then the stored facing
        // when standing still, else the movement direction.
        if (GlobalData.Player.TargetHandler.CurrentTarget != null)
        {
            // Fire the spell at the target if there is one.
            return (GlobalData.Player.TargetHandler.CurrentTarget.TargetPoint.position - GlobalData.Player.SpawnerOrigin.position).normalized;
        }
        else if (RNRInputHandler.IsAnyMouseButtonDown())
        {
            // Fire the spell where you clicked.
            Vector3 mouseDownPos = GlobalData.GameCamera.Camera.ScreenToWorldPoint(Input.mousePosition);
            return (Vector3)RNRHelper.GetXYVectorBetweenPoints(GlobalData.Player.SpawnerOrigin.position, mouseDownPos).normalized;
        }
        
        if (GlobalData.Player.MoveVector == Vector3.zero)
        {
            return RNRHelper.ComplexDirectionToXYVector(GlobalData.Player.ComplexFacingDirection).normalized;
        }
        else
        {
            // A MoveVector of (3, 4, 0) gives (0.6, 0.8, 0).
            return GlobalData.Player.MoveVector.normalized;
        }
    }
	
	/// <summary>
	/// Forces the usage of this item to end when it normally would not have.
	/// It's advisable to call OnItemEnded here in an overridden method.
	/// </summary>
	public virtual void ForceEndItemUse()
	{
		OnItemEnded();
	}
}
