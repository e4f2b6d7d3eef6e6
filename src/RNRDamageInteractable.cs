// This component will allow an object to custom instantiate a prefab when damaged.

using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(RNRHealthComponent))]
public class RNRDamageInteractable : MonoBehaviour {
	/// <summary>
	/// Destruction only happens when IsInteractOnce is also set.
	/// </summary>
	public bool IsDestroyOnInteraction;
	private bool _hasInteracted;
	public bool IsInteractOnce = true;
	public List<RNRDamageInteractionInfo> InteractionInfos = new List<RNRDamageInteractionInfo>();
	
	private void Start () {
		GetComponent<RNRHealthComponent>().DamageTaken += InteractWithDamage;
	}
	
	private void InteractWithDamage(RNRDamageInfo aDamageInfo)
	{
		// Any damage marks the object as interacted, even damage with no matching entry, so with
		// IsInteractOnce the first hit of any type uses up the interaction.
		if(IsInteractOnce && _hasInteracted) { return; }
		
		// Every entry whose DamageType matches plays, so several can fire for one hit.
		for(int i = 0; i < InteractionInfos.Count; i++)
		{
			RNRDamageInteractionInfo vCurrentInfo = InteractionInfos[i];
			
			if(vCurrentInfo.DamageType == aDamageInfo.DamageType)
			{
				PlayDamageInteraction(vCurrentInfo);
			}
		}
		
		if(IsInteractOnce && IsDestroyOnInteraction)
		{
			Destroy(gameObject); 
		}
		
		_hasInteracted = true;
	}
	
	private void PlayDamageInteraction(RNRDamageInteractionInfo aInfo)
	{
		if(aInfo.InteractionMessage != string.Empty)
		{
			// SendMessage reaches components on this GameObject, and a missing receiver is
			// allowed.
			SendMessage(aInfo.InteractionMessage, SendMessageOptions.DontRequireReceiver);
		}
		
		if(aInfo.InteractionPrefab != null)
		{
			Vector3 vDirection = Vector3.zero;
			
			// IsMatchRotation wins over IsRandomRotation. With neither set, the direction stays
			// zero and the prefab spawns at exactly position plus StartOffset.
			if(aInfo.IsMatchRotation)
			{
				vDirection = transform.right;
				
			}
			else if(aInfo.IsRandomRotation)
			{
				vDirection = UnityHelper.AngleToXYVector(Random.Range(0f, 360f));
			}
						
			Instantiate(aInfo.InteractionPrefab, 
				transform.position + aInfo.StartOffset + vDirection.normalized * Random.Range(aInfo.OffsetMin, aInfo.OffsetMax),
				RNRHelper.GetZRotation(vDirection));
		}
	}
}

[System.Serializable]
public class RNRDamageInteractionInfo
{
	public EventsDelegatesAndEnums.DamageType DamageType;
	public string InteractionMessage = string.Empty;
	public GameObject InteractionPrefab;
	public Vector3 StartOffset = Vector3.zero;
	public bool IsMatchRotation;
	public bool IsRandomRotation;
	/// <summary>
	/// Range for the random distance along the spawn direction, added after StartOffset.
	/// </summary>
	public float OffsetMin;
	public float OffsetMax;
}
