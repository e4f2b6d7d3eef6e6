/*
 * Serializable data for one inventory entry: names, tooltips, an icon and a count whose limit
 * depends on whether the player has the item bag. Subclasses override the virtual checks.
 */
using System;
using UnityEngine;

[Serializable]
public class RNRInventoryItem
{
	public string Name = string.Empty;
    public string DisplayName = string.Empty;
    public string Tooltip = string.Empty;
    public string NewItemTooltip = string.Empty;
	
    public string GUIIcon;
    private int _guiIndex;
	public int Count = 0;
	
    public int MaxCountNormal = 25;
    public int MaxCountUpgraded = 50;

    public int SoulOverflowValue = 50;
	public int FirstAddAmount = 1;
	public int NormalAddAmount = 1;

    public int GUIIndex
    {
        get { return _guiIndex; }
    }
	
	public virtual int GetMaxCount()
	{
	    // Without a player the normal limit applies, so the defaults give 25, or 50 once
	    // HasItemBag is set.
	    if (GlobalData.Player == null)
		{
			return MaxCountNormal;
		}
		
	    return GlobalData.Player.HasItemBag ? MaxCountUpgraded : MaxCountNormal;
	}

	public virtual void SetupItemValues()
	{
        _guiIndex = GlobalData.Instance.GUIAtlas.GetIndexByName(GUIIcon);
	}
	
	public virtual bool CanBeUsed()
	{
		return Count > 0;
	}
    
    public virtual int GetCount()
    {
        return Count;
    }
    
    public virtual string GetGUIIcon()
    {
        return GUIIcon;
    }
}
