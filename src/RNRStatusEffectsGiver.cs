/*
 * Applies one chosen status effect to the player on collision, then ignores further player
 * collisions for five seconds.
 */
using UnityEngine;

public class RNRStatusEffectsGiver : MonoBehaviour 
{

	public enum effect
	{
		ManaDegen,
		DOT,
		Slow
	}
	public effect EffectToAdd;

	/// <summary>
	/// Set when an effect is applied; Update clears it once ApplyTimer counts down to zero or
	/// below.
	/// </summary>
	bool IsEffecting = false;

	float ApplyTimer = 1.0f;
	
	// Update is called once per frame
	void Update () 
	{
		if(IsEffecting)
		{
			ApplyTimer -= Time.deltaTime;
		}
		if(ApplyTimer <= 0)
		{
			IsEffecting = false;
		}
	}

	void OnCollisionEnter(Collision objecthit)
	{
		if(objecthit.collider.CompareTag("Player"))
		{
			if(IsEffecting)
			{
				return;
			}
			switch(EffectToAdd)
			{
				case effect.ManaDegen:
				// The effect goes to the status handler on GlobalData.Player, not to the object
				// that collided.
				GlobalData.Player.GetComponent<RNRStatusEffectHandler>().ApplyManaDrain();
				IsEffecting = true;
				ApplyTimer = 5;
				break;

				case effect.DOT:
				GlobalData.Player.GetComponent<RNRStatusEffectHandler>().ApplyDOT();
				IsEffecting = true;
				ApplyTimer = 5;
				break;

				case effect.Slow:
				GlobalData.Player.GetComponent<RNRStatusEffectHandler>().ApplySlow();
				IsEffecting = true;
				ApplyTimer = 5;
				break;

				default:
				break;
			}
		}
	}
}
