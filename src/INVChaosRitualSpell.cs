/*
 * Spell that summons a single minion near the player along with a spawn particle. It refuses to
 * cast while a minion already exists.
 */
using UnityEngine;

[System.Serializable]
public class INVChaosRitualSpell : INVSpell 
{
	public GameObject MinionPrefab;
	public GameObject SpawnParticle;
	
	public float SpawnDistanceMin = 1f;
	public float SpawnDistanceMax = 2f;
	
	public float ParticleOffset = 1f;
	
	public INVChaosRitualSpell()
	{
		SpellBegin += SpawnMinion;
	}

	public override bool CanBeUsed ()
	{
		return GlobalData.Player.Mana >= StartManaCost && GlobalData.Player.Minion == null;
	}

	private void SpawnMinion()
	{
		// insideUnitCircle has length up to 1, so the real distance can fall below
		// SpawnDistanceMin. The z offset stays 0.
		Vector3 dir = Random.insideUnitCircle;
		Vector3 pos = GlobalData.Player.VisualCenter.position + dir*Random.Range(SpawnDistanceMin, SpawnDistanceMax);

		GameObject obj = (GameObject) GameObject.Instantiate(MinionPrefab, pos, Quaternion.identity);
		
		GlobalData.Player.Minion = obj.GetComponent<RNRMinion>();

		// The particle is shifted along negative z by ParticleOffset from the minion's spawn
		// point.
		Object.Instantiate(SpawnParticle, pos-Vector3.forward*ParticleOffset, SpawnParticle.transform.rotation);
	}
}
