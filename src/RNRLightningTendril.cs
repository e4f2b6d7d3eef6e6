/*
 * Chooses one of seven animation clips by a given distance, switching clips only when the choice
 * differs from the one playing. The sprite is committed every frame.
 */
using UnityEngine;
public class RNRLightningTendril : MonoBehaviour
{
	
	exSprite _sprite;
	
	public exSprite Sprite
	{
		get
		{
			return _sprite;
		}
	}
	
	public string Length1Anim = string.Empty;
	public string Length2Anim = string.Empty;
	public string Length3Anim = string.Empty;
	public string Length4Anim = string.Empty;
	public string Length5Anim = string.Empty;
	public string Length6Anim = string.Empty;
	public string Length7Anim = string.Empty;
	
	void Awake()
	{
		_sprite = GetComponent<exSprite>();
	}
	
	void Update()
	{
		_sprite.Commit();
	}
	
	public void SetBestAnimation(float aDistance)
	{
		exSpriteAnimState state = _sprite.spanim.GetCurrentAnimation();
		string animCurrent = string.Empty;
		if(state!=null)
		{
			animCurrent = state.name;
		}
		string animDesired = string.Empty;
		
		// Thresholds are checked longest first, so a distance of 2.0 fails 4.26 and 2.85 and lands
		// on Length5Anim. Anything at or below 0.55 uses Length1Anim.
		if(aDistance > 4.26f)
		{
			animDesired = Length7Anim;
		}
		else if(aDistance > 2.85f)
		{
			animDesired = Length6Anim;	
		}
		else if(aDistance > 1.89f)
		{
			animDesired = Length5Anim;
		}
		else if(aDistance > 1.26f)
		{
			animDesired = Length4Anim;	
		}
		else if(aDistance > 0.84f)
		{
			animDesired = Length3Anim;	
		}
		else if(aDistance > 0.55f)
		{
			animDesired = Length2Anim;	
		}
		else
		{
			animDesired = Length1Anim;	
		}
		
		// Comparing names first keeps an already playing clip from restarting on every call.
		if(animDesired != animCurrent)
		{
			_sprite.spanim.Play(animDesired);
		}
	}
}
