/*
 * Controls a sprite that stays hidden until a spawn animation is requested. Start hides it,
 * PlaySpawnAnim shows it and plays its default clip, and EndSpawnAnim hides it again only when
 * IsLoopAnim is set.
 */
using UnityEngine;

public class RNRBulletSpawner : MonoBehaviour
{
    public exSprite Sprite;
    public bool IsLoopAnim = false;

    /// <summary>
    /// Reports whether the sprite component is enabled, not whether its animation is still running.
    /// </summary>
    public bool IsPlaying
    {
        get { return Sprite.enabled; }
    }

	// Use this for initialization
	void Start () 
	{
        // Both the sprite component and its renderer are switched off and committed, so nothing
        // shows before PlaySpawnAnim.
        Sprite.enabled = false;
        Sprite.renderer.enabled = false;
        Sprite.Commit();
	}
	
	public void PlaySpawnAnim()
    {
        Sprite.enabled = true;
        Sprite.renderer.enabled = true;
        Sprite.Commit();
        Sprite.spanim.PlayDefault();
    }

    public void EndSpawnAnim()
    {
        if(IsLoopAnim)
        {
            Sprite.enabled = false;
            Sprite.renderer.enabled = false;
            Sprite.Commit();
        }
    }
}
