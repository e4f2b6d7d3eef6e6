/*
 * Concrete status effects that override the base interval action. They restore mana, spend mana,
 * apply stored damage to the player, or instantiate a prefab near the player. Timing, counting and
 * icon handling stay in the base class, and each subclass only stores the values its action needs.
 */
using UnityEngine;

public class RNRStatusEffectManaRegen : RNRStatusEffect
{
	private int _manaRegenAmount;

	public RNRStatusEffectManaRegen(string aIconName, float aLength, int aCount, int aManaRegenAmount) 
		: base(aIconName, aLength, aCount)
	{
		_manaRegenAmount = aManaRegenAmount;
	}
	
	public override void PerformIntervalAction()
	{
		GlobalData.Player.HealMana(_manaRegenAmount);
		
		base.PerformIntervalAction();
	}
}

public class RNRStatusEffectManaDrain : RNRStatusEffect
{
	private int _manaDegenAmount;
	
	public RNRStatusEffectManaDrain(string aIconName, float aLength, int aCount, int aManaDegenAmount) 
		: base(aIconName, aLength, aCount)
	{
		_manaDegenAmount = aManaDegenAmount;
	}
	
	public override void PerformIntervalAction()
	{
		GlobalData.Player.SpendMana(_manaDegenAmount);
		
		base.PerformIntervalAction();
	}
}

public class RNRStatusEffectDOT : RNRStatusEffect
{
	private RNRDamageInfo _damageInfo;
	
	public RNRStatusEffectDOT(string aIconName, float aLength, int aCount, RNRDamageInfo aDamageInfo) 
		: base(aIconName, aLength, aCount)
	{
		_damageInfo = aDamageInfo;
	}
	
	public override void PerformIntervalAction()
	{
		// The same damage info instance is passed on every tick.
		GlobalData.Player.TakeDamage(_damageInfo);
		
		base.PerformIntervalAction();
	}
}

public class RNRStatusEffectSpawnObject : RNRStatusEffect
{
	private GameObject _prefab;

	private bool _isRandomDirection;
	
	private float _spawnOffset;
	
	private bool _isMatchRotation;
	
	public RNRStatusEffectSpawnObject(string aIconName, float aLength, int aCount, 
		GameObject aPrefab, bool aIsRandomDirection, float aOffset, bool aIsMatchRotation) 
		: base(aIconName, aLength, aCount)
	{
		_prefab = aPrefab;
		
		_isRandomDirection = aIsRandomDirection;
		
		_spawnOffset = aOffset;
		
		_isMatchRotation = aIsMatchRotation;
	}
	
	public GameObject Prefab { get { return _prefab; } }
	
	public override void PerformIntervalAction()
	{	
		// The direction is either random within the XY square or the player's facing direction. Z
		// is then cleared and the vector normalized.
		Vector3 dir = (_isRandomDirection) ? 
			new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f) : 
				RNRHelper.ComplexDirectionToXYVector(GlobalData.Player.ComplexFacingDirection);
		
		dir.z = 0.0f;
		dir = dir.normalized;
		
		// The spawn point is the player's visual center minus dir times the offset, so dir (1,0)
		// with an offset of 0.5 spawns at center minus (0.5,0). Rotation follows dir only when
		// match rotation is set.
		Object.Instantiate(_prefab, GlobalData.Player.VisualCenter.position - (dir * _spawnOffset), 
			(_isMatchRotation) ? RNRHelper.GetZRotation(dir) : Quaternion.identity);
		
		base.PerformIntervalAction();
	}
}
