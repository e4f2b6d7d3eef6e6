/*
 * Switches an exSprite between two named frames from its own atlas, committing the sprite after
 * each change.
 */
using UnityEngine;

public class RNR_BOSS_Ruin_SpriteFlipper : MonoBehaviour
{
	//-------------------------------------------------------------------------
    #region Public Fields
    //-------------------------------------------------------------------------
	public exSprite Sprite = null;
	/// <summary>
	/// Frame names are looked up in Sprite.atlas on every call, not cached.
	/// </summary>
	public string SpriteA = null;
	public string SpriteB = null;
	#endregion
	//-------------------------------------------------------------------------
	#region Public Methods
    //-------------------------------------------------------------------------
	public void SetSpriteA()
	{
		Sprite.SetSprite(Sprite.atlas, Sprite.atlas.GetIndexByName(SpriteA), false);
		Sprite.Commit();
	}
	//-------------------------------------------------------------------------
	public void SetSpriteB()
	{
		Sprite.SetSprite(Sprite.atlas, Sprite.atlas.GetIndexByName(SpriteB), false);
		Sprite.Commit();
	}
	//-------------------------------------------------------------------------
    #endregion
	//-------------------------------------------------------------------------
}
