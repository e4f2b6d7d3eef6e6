using UnityEngine;

/// <summary>
/// Lurch plays the facing clip, while Tornado In, Tornado, Tornado Out and Explode each play a
/// fixed clip set in the inspector, whatever the facing. Facing changes update the clip only during
/// Lurch, so the fixed clips are never replaced by facing clips. The order of the tornado states is
/// set elsewhere; each handler only starts its own clip.
/// </summary>
public class RNR_MON_Water_Elemental_Anim_Controller : RNRAnimationController
{
	public string TornadoInAnim = string.Empty;
	public string TornadoLoopAnim = string.Empty;
	public string TornadoOutAnim = string.Empty;
	public string ExplodeAnim = string.Empty;
	
	public override void Start()
	{
		base.Start();
		
		RNRAnimationState lurchState = GetAnimationState("Lurch");
		lurchState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState tornadoInState = GetAnimationState("Tornado In");
		tornadoInState.Enter += BeginTornado;
		
		RNRAnimationState tornadoState = GetAnimationState("Tornado");
		tornadoState.Enter += LoopTornado;
		
		RNRAnimationState tornadoOutState = GetAnimationState("Tornado Out");
		tornadoOutState.Enter += EndTornado;
		
		RNRAnimationState explodeState = GetAnimationState("Explode");
		explodeState.Enter += SetExplodeAnim;
	}
	
	private void BeginTornado(RNRAnimationState aState)
	{
		Sprite.spanim.Play(TornadoInAnim);
	}
	
	private void LoopTornado(RNRAnimationState aState)
	{
		Sprite.spanim.Play(TornadoLoopAnim);
	}
	
	private void EndTornado(RNRAnimationState aState)
	{
		Sprite.spanim.Play(TornadoOutAnim);
	}
	
	private void SetExplodeAnim(RNRAnimationState aState)
	{
		Sprite.spanim.Play(ExplodeAnim);
	}
	
	protected override void UpdateAnimationFacingDirection()
	{
		// In any other state, a facing change leaves the current clip untouched.
		if(CurrentState.Name == "Lurch")
			base.UpdateAnimationFacingDirection();	
	}
}
