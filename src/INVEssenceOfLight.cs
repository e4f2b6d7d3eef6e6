/*
 * Using this item stuns every visible enemy that has a freeze effect, one after another in random
 * order. It also buffs the Lightning ability if the player owns it; both handlers run on the same
 * use.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class INVEssenceOfLight : INVEquipment
{
	public float StunDelayInterval = 0.1f;
	public int LightningBuffCount = 10;
	
	public INVEssenceOfLight()
	{
		ItemBegan += StunVisibleActors;
		ItemBegan += BuffAbility;
	}
	
	private void StunVisibleActors()
	{
		List<RNRFreezeEffect> visibleActors = new List<RNRFreezeEffect>();
		
		for (int i = 0; i < RNRActor.Actors.Count; i++)
		{
			RNRActor actor = RNRActor.Actors[i];
			// Only active, visible enemies with a sprite animation qualify.
			if (actor != null && actor.gameObject.activeSelf && actor.tag == "Enemy" && actor.SpriteAnimation != null && actor.SpriteAnimation.renderer.isVisible)
			{
				RNRFreezeEffect freezeEffect = actor.GetComponent<RNRFreezeEffect>();
				if (freezeEffect != null)
				{
					visibleActors.Add(freezeEffect);
				}
			}
		}
		
		if (visibleActors.Count == 0)
		{
			return;
		}
		
		// Shuffling randomizes the stun order. With a 0.1 interval, the third enemy in the list is
		// stunned 0.2 seconds after use.
		visibleActors = UnityHelper.ShuffleList(visibleActors);
		
		for (int i = 0; i < visibleActors.Count; i++)
		{
			RNRFreezeEffect freeze = visibleActors[i];
			
			if (freeze == null)
			{
				continue;
			}
			
			if (freeze.StunParticle == null)
			{
				// Falls back to this item's prefab when the enemy has no stun particle of its own.
				freeze.StunParticle = this.UsePrefab;
			}
			
			freeze.StunAfterDelay(i*StunDelayInterval);
		}
	}

	private void BuffAbility()
	{
		INVLightning abilityItem = GlobalData.Player.Inventory.GetItem("Lightning") as INVLightning;
		if (abilityItem != null)
		{
			abilityItem.BuffAbility(LightningBuffCount);
			
			// The status icon is shown only when the buff was actually applied.
			GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_Lightning");
		}
	}
}
