/*
 * Spell that attaches one inferno to the player and charges mana once per damage interval while
 * the cast lasts. On release it hands the inferno a lingering time that grows with the number of
 * intervals held.
 */
using UnityEngine;

[System.Serializable]
public class INVInfernoSpell : INVSpell 
{
	public float DamageIntervalNormal = 0.5f;
	public float DamageIntervalUpgraded = 0.25f;
	
	public float PersistanceModifier = 2f;
	
	private RNRInferno _inferno;
	private float _castTimer;
	private int _affectCount;
	private float _damageInterval;

	public INVInfernoSpell()
	{
		SpellBegin += BeginInferno;
		SpellUpdate += TrackCastLength;
		SpellEnd += TerminateInferno;
	}
	
	public override bool CanBeUsed ()
	{
		return GlobalData.Player.Mana >= StartManaCost;
	}
	
	private void BeginInferno()
	{
		// The inferno is created once and then reused. Later casts only suspend it and keep the
		// damage interval chosen at creation.
		if (_inferno == null)
		{
			_inferno = ((GameObject) Object.Instantiate(UsePrefab, GlobalData.Player.VisualCenter.position, Quaternion.identity)).GetComponent<RNRInferno>();
			_inferno.transform.parent = GlobalData.Player.VisualCenter;

			_damageInterval = GlobalData.Player.HasTattoo ? DamageIntervalUpgraded : DamageIntervalNormal;
			_inferno.DamageInterval = _damageInterval;
		}
		else
		{
			_inferno.SuspendInferno();
		}

		_affectCount = 0;
		_castTimer = 0f;
	}

	private void TrackCastLength()
	{
		// Each time the timer passes the interval, one tick is counted and UpdateManaCost is
		// spent.
		if (_castTimer > _damageInterval)
		{
			_affectCount++;
			_castTimer = 0f;
			
			GlobalData.Player.SpendMana(UpdateManaCost);
		}
		
		_castTimer += Time.deltaTime;
	}

	private void TerminateInferno()
	{
		// Linger time is interval × ticks × modifier, so 0.5 × 4 × 2 gives 4.
		_inferno.ReleaseInferno(_damageInterval * _affectCount * PersistanceModifier);
	}
}
