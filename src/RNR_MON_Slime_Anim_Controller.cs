using UnityEngine;

/// <summary>
/// Idle, Lurch, Jump and Split play the facing clip on entry. The starting state is Split when the
/// AI handler is already running a spawn-jump behavior, otherwise Idle. On death, an optional
/// puddle prefab is spawned at the slime's position. The object is then removed from its layer and
/// shifted along z by minus the layer manager's offset.
/// </summary>
public class RNR_MON_Slime_Anim_Controller : RNRAnimationController
{
	public RNRAIBehaviorHandler AIHandler;
	public GameObject DamagePuddle;
	
	public override void Start()
	{
		base.Start();
		
		RNRAnimationState idleState = GetAnimationState("Idle");
		idleState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState lurchState = GetAnimationState("Lurch");
		lurchState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState jumpState = GetAnimationState("Jump");
		jumpState.Enter += SetAnimationByCardinalFacingDirection;
		
		RNRAnimationState splitState = GetAnimationState("Split");
		splitState.Enter += SetAnimationByCardinalFacingDirection;
		splitState.Exit += ResetCollision;
		
		RNRHealthComponent health = GetComponent<RNRHealthComponent>();
		health.Killed += SortForward;
		
		// An exact type match is required, so a subclass of RNRSpawnJumpBehavior starts in Idle.
		if ((AIHandler.CurrentBehavior != null) && (AIHandler.CurrentBehavior.GetType() == typeof(RNRSpawnJumpBehavior)))
			SetCurrentState("Split");
		else SetCurrentState("Idle");
	}
	
	private void SortForward()
	{
		if(DamagePuddle != null)
			Instantiate(DamagePuddle, transform.position, Quaternion.identity);
		
		RNRLayerManager.RemoveElementFromLayer(this.GetComponent<RNRLayerElement>());
		// Removal from the layer happens first, then z shifts by one offset, e.g. offset 0.1 at z
		// 5 gives 4.9.
		transform.position += new Vector3(0f, 0f, -RNRLayerManager.Instance.LayerElementOffset);
	}
	
	private void SetSplitAnimation(RNRAnimationState aState)
	{
		SetAnimationByCardinalFacingDirection(aState, 1);
	}
	
	private void ResetCollision(RNRAnimationState aState)
	{
	}
}
