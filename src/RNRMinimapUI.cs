/*
 * Drives the on-screen minimap by copying the current map section's icons onto a fixed pool of UI
 * sprites. SetMapSection lays out the pool and places the player marker. ShowMinimap reveals each
 * icon that auto-shows or was saved as discovered, and HideMinimap disables every sprite. From the
 * second physics step on, FixedUpdate hides the map when there is no active play area or the level
 * is not a dungeon.
 */
using UnityEngine;

public class RNRMinimapUI : MonoBehaviour 
{
	private bool _isMinimapOpen = true;
	private float _playerSpriteForwardOffset = 0.2f;
	private bool _isFirstFrame = true;

	public exSprite[] Sprites = new exSprite[0];
	public exSprite PlayerSprite;
	
	private RNRMinimapSection _mapSection;

	public bool IsMinimapOpen
	{ 
		get { return _isMinimapOpen; }
	}

	public void ToggleMinimap()
	{
		if(_isMinimapOpen)
			HideMinimap();
		else
			ShowMinimap();
	}
	
	public void HideMinimap()
	{
		for(int i = 0; i < Sprites.Length; ++i)
		{	
			exSprite sprite = Sprites[i];
			sprite.enabled = false;
		}
		
		PlayerSprite.enabled = false;


		_isMinimapOpen = false;
	}	

	private void ShowMinimap()
	{
		_isMinimapOpen = true;

		if(_mapSection != null)
		{	
			for(int i = 0; i < _mapSection.Sprites.Length; ++i)
			{
				exSprite secSprite = _mapSection.Sprites[i];			
				// AutoShowFlags is indexed alongside the section's Sprites, so it needs at least
				// as many entries, and the pool must hold at least as many sprites as the section.
				bool autoShow = _mapSection.AutoShowFlags[i];
			
				exSprite sprite = Sprites[i];
				sprite.enabled = ( autoShow || GlobalData.Instance.ActiveSaveData.MinimapIcons.Contains( secSprite.name ) );
			}
			
			if(_mapSection.IsHidePlayerSprite)
			{
				PlayerSprite.enabled = false;
			}
			else
			{
				PlayerSprite.enabled = true;
			}
		}
		else
		{
			HideMinimap();
		}
	}
	
	public void SetMapSection(RNRMinimapSection aSection, Transform aPlayerIconTransform)
	{
		_mapSection = aSection;		
	
		if(_mapSection == null)
		{
			HideMinimap();
			return;
		}
		

		
		for(int i = 0; i < Sprites.Length; ++i)
		{	
			exSprite sprite = Sprites[i];
			
			if(i < aSection.Sprites.Length)
			{
				exSprite secSprite = aSection.Sprites[i];
				bool autoShow = aSection.AutoShowFlags[i];
				
				sprite.transform.localPosition = secSprite.transform.localPosition;
				sprite.anchor = secSprite.anchor;
				sprite.offset = secSprite.offset;
				sprite.SetSprite(secSprite.atlas, secSprite.index, false);
				
				sprite.Commit();
			
				// If the player's icon transform is the section sprite itself, the marker sits on
				// it and the name is saved so ShowMinimap keeps it revealed. If it is a child of
				// that sprite, its local position is added to the sprite's.
				if(aPlayerIconTransform == secSprite.transform)
				{	
					// The forward offset shifts the marker 0.2 down on z, so an icon at z 0 puts
					// the marker at z -0.2.
					PlayerSprite.transform.localPosition = secSprite.transform.localPosition - (Vector3.forward * _playerSpriteForwardOffset);
				
					GlobalData.Instance.ActiveSaveData.AddMinimapIcon(aPlayerIconTransform.name);
				}
				else if(aPlayerIconTransform.parent == secSprite.transform)
				{
					PlayerSprite.transform.localPosition = aPlayerIconTransform.localPosition + secSprite.transform.localPosition - (Vector3.forward * _playerSpriteForwardOffset );
				}
			}
			else
			{
				sprite.enabled = false;
			}
		}	
		
		if(_isMinimapOpen)
			ShowMinimap();
		else
			HideMinimap();
	}
	
	private void FixedUpdate()
	{
		if(_isFirstFrame)
		{
			_isFirstFrame = false;
			return;
		}
		
		if( RNRPlayArea.ActivePlayArea == null ||
			(RNRLevelData.ActiveLevelData != null && !RNRLevelData.ActiveLevelData.IsDungeon) )		
		{
			HideMinimap();
		}
	}	
	
	public void ResetMinimapOn()
	{
		_isMinimapOpen = true;
		_isFirstFrame = true;
	}	
}
