/*
 * Equipment that attaches a poison trail maker to the player, which spawns PoisonCloudCount clouds
 * around the visual center, and shows a status icon.
 */
using UnityEngine;

[System.Serializable]
public class INVRottenToe : INVEquipment
{
	public int PoisonCloudCount = 8;
	public float SpawnRadius = 0.5f;
	public Vector3 SpawnOffset = Vector3.zero;
	
	public INVRottenToe()
	{
		ItemBegan += BeginPoisonTrail;
	}

	private bool _isTrailSpawning
	{
		// While a trail maker is on the player, CanBeUsed blocks reuse until it is removed.
		get { return GlobalData.Player.GetComponent<RNRPoisonTrailMaker>() != null; }
	}

	public override bool CanBeUsed ()
	{
		return Count > 0 && !_isTrailSpawning;
	}
	
	private void BeginPoisonTrail()
	{
		RNRPoisonTrailMaker trail = GlobalData.Player.gameObject.AddComponent<RNRPoisonTrailMaker>();

		trail.BeginPoisonTrail(PoisonCloudCount, UsePrefab, GlobalData.Player.VisualCenter, SpawnOffset, SpawnRadius);

		GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_RottenToe");
	}
}
