/*
 * Keeps named lists of GameObjects, one RNRTrackingInfo per name, created by the first
 * AddToTracker call for that name. Each frame it drops entries whose objects have been destroyed,
 * so GetObjectCount reflects live objects. ActivateEnemies and DeactivateEnemies switch whole
 * lists on or off, choosing lists by the tag of their first element.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RNRTrackingInfo
{
	public string ObjectName = string.Empty;
	public List<GameObject> Elements = new List<GameObject>();

	public void AddElement(GameObject aHealth)
	{
		// Duplicates are ignored, so each GameObject counts once in a list.
		if (!Elements.Contains(aHealth))
		{
			Elements.Add(aHealth);
		}
	}

	public void ActivateObjects()
	{
		for (int i = 0; i < Elements.Count; i++)
		{
			Elements[i].SetActive(true);
		}
	}

	public void DeactivateObjects()
	{
		for (int i = 0; i < Elements.Count; i++)
		{
			Elements[i].SetActive(false);
		}
	}
}

public class RNRObjectTracker : MonoBehaviour
{
	public List<RNRTrackingInfo> TrackingInfos = new List<RNRTrackingInfo>();

	public void AddToTracker(string aObjectName, GameObject aObject)
	{
		for (int i = 0; i < TrackingInfos.Count; i++)
		{
			RNRTrackingInfo trackingInfo = TrackingInfos[i];
			if (trackingInfo.ObjectName == aObjectName)
			{
				trackingInfo.AddElement(aObject);
				return;
			}
		}

		RNRTrackingInfo newTrackingInfo = new RNRTrackingInfo();
		newTrackingInfo.ObjectName = aObjectName;
		newTrackingInfo.AddElement(aObject);
		TrackingInfos.Add(newTrackingInfo);
	}

	public int GetObjectCount(string aName)
	{
		for (int i = 0; i < TrackingInfos.Count; i++)
		{
			RNRTrackingInfo trackingInfo = TrackingInfos[i];
			if (trackingInfo.ObjectName == aName)
			{
				return trackingInfo.Elements.Count;
			}
		}
		// An unknown name gives 0, the same as a list whose objects have all been destroyed.
		return 0;
	}

	private void Update()
	{
		UpdateTracker();
	}

	private void UpdateTracker()
	{
		for (int i = 0; i < TrackingInfos.Count; i++)
		{
			RNRTrackingInfo trackingInfo = TrackingInfos[i];
			// Iterating from the end keeps the indices still to visit valid as entries are
			// removed; Unity's == null is true for destroyed objects.
			for (int j = trackingInfo.Elements.Count - 1; j >= 0; j--)
			{
				GameObject element = trackingInfo.Elements[j];

				if (element == null)
				{
					trackingInfo.Elements.Remove(element);
				}
			}
		}
	}
	
	[RNRMessengableAttribute]
	public void ActivateEnemies()
	{
		for (int i = 0; i < TrackingInfos.Count; i++)
		{
			RNRTrackingInfo trackingInfo = TrackingInfos[i];
			// Only the first element's tag is checked, so the whole list is switched when that one
			// object is tagged Enemy, whatever the others are.
			if (trackingInfo.Elements.Count > 0 && trackingInfo.Elements[0].tag == "Enemy")
			{
				trackingInfo.ActivateObjects();
			}
		}
	}

	[RNRMessengableAttribute]
	public void DeactivateEnemies()
	{
		for (int i = 0; i < TrackingInfos.Count; i++)
		{
			RNRTrackingInfo trackingInfo = TrackingInfos[i];
			if (trackingInfo.Elements.Count > 0 && trackingInfo.Elements[0].tag == "Enemy")
			{
				trackingInfo.DeactivateObjects();
			}
		}
	}
}
