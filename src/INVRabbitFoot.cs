/*
 * Equipment that replaces each visible ordinary actor with a rabbit, choosing a corrupt rabbit in
 * corrupt or demon tower scenes. Each rabbit takes over its predecessor's spawn slot, layer and
 * water flag, and the item count is lowered once after all replacements.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class INVRabbitFoot : INVEquipment
{
	public GameObject RabbitPrefabNormal;
	public GameObject RabbitPrefabCorrupt;

	public LayerMask EffectLayerMask;
	
	public float EffectRadius = 50f;
	public float ParticleSpawnOffset = 750f;
	
	public INVRabbitFoot()
	{
		ItemBegan += TurnEnemyToRabbit;

		// With these handlers removed, this item decrements its own count after the loop and
		// spawns a particle at each replaced actor instead.
		ItemBegan -= DecrementCount;
		ItemBegan -= SpawnUseParticle;
	}

	public override void SetupItemValues ()
	{
		base.SetupItemValues ();
	}
	
	public override bool CanBeUsed()
	{
		return Count > 0;
	}
	
	private void TurnEnemyToRabbit()
	{
		RNRPlayer player = GlobalData.Player;
		player.SetAnimationState("Place Item");

		List<RNRActor> actors = new List<RNRActor>();
		
		// Corrupt rabbits are used when the loaded scene is the current zone's corrupt level or
		// its name contains demontower in any case.
		GameObject rabbitPrefab = GlobalData.GetZoneInfo(RNRLevelData.ActiveLevelData.LevelName).CorruptLevel == Application.loadedLevelName || Application.loadedLevelName.ToLower().Contains("demontower") ? RabbitPrefabCorrupt : RabbitPrefabNormal;

		for (int i = 0; i < RNRActor.Actors.Count; i++)
		{
			RNRActor actor = RNRActor.Actors[i];

			string actorName = actor.name.ToLower();
			// The player, bosses, existing bunnies, phoenixes and inactive actors are never
			// transformed.
			if (actor.CompareTag("Player") || actorName.Contains("bunny") || actorName.Contains("phoenix") || actor.CompareTag("Boss") || !actor.gameObject.activeSelf)
			{
				continue;
			}
			
			RNRObjectCleaner objCleaner = actor.GetComponent<RNRObjectCleaner>();
			
			// Actors without an RNRObjectCleaner are skipped, since visibility is read from it.
			if (objCleaner != null && objCleaner.IsObjectVisible())
			{
				actors.Add(actor);
			}
		}

		for (int i = actors.Count-1; i >= 0; i--)
		{
			RNRActor actor = actors[i];

			Vector3 pos = actor.transform.position;

			RNRSpawnInfo spawnInfo = null;
			RNRLayer layer = actor.CurrentLayer;

			for (int j = 0; j < RNRPlayArea.ActivePlayArea.SpawnInfos.Count; j++)
			{
				RNRSpawnInfo s = RNRPlayArea.ActivePlayArea.SpawnInfos[j];

				// The matching spawn info lets the rabbit take over the actor's slot in the play
				// area's spawn tracking. Actors not found there get their rabbit added as a
				// secondary object instead.
				if (s.SpawnedObject == actor.gameObject)
				{
					spawnInfo = s;
					break;
				}
			}

			// Read before Destroy so rabbits replacing water or ooze actors can be flagged.
			bool wasWaterElemental = actor.name.ToLower().Contains("water") || actor.name.ToLower().Contains("ooze");

			GameObject.Destroy(actor.gameObject);

			GameObject bunny = (GameObject) Object.Instantiate(rabbitPrefab, pos, Quaternion.identity);
			if (wasWaterElemental)
			{
				bunny.GetComponent<RNR_MON_Bunny_Anim_Controller>().SetWasWaterElemental();
			}

			if (spawnInfo != null)
			{
				spawnInfo.SpawnedObject = bunny;
			}
			else
			{
				RNRPlayArea.AddSecondaryObject(bunny);
			}
			
			if (layer != null)
			{
				bunny.GetComponent<RNRLayerElement>().StartLayerName = layer.Name;
			}

			// With the default offset, the particle sits 750 units along negative z from the
			// actor.
			Object.Instantiate(UsePrefab, pos-ParticleSpawnOffset*Vector3.forward, Quaternion.identity);
		}

		DecrementCount();
	}
}
