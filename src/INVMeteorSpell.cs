/*
 * Spell that, while held, drops meteors at random points inside the camera view. It spends mana
 * per meteor and ends itself once mana cannot pay for the next one.
 */
using UnityEngine;

[System.Serializable]
public class INVMeteorSpell : INVSpell 
{
	private float _currentInterval = 1f;
	private float _spawnTimer;

	public float MinSpawnInterval = 0.5f;
	public float MaxSpawnInterval = 2f;

	public float MinDistanceToPlayer = 0.5f;

	public float MinVertical = 0.1f;
	public float MaxVertical = 0.9f;

	public float MinHorizontal = 0.1f;
	public float MaxHorizontal = 0.9f;

	public int DamageNormal = 3;
	public int DamageUpgraded = 5;

	public INVMeteorSpell ()
	{
		SpellUpdate += UpdateSpawnTiming;
	}
	
	private void UpdateSpawnTiming()
	{
		if (_spawnTimer > _currentInterval)
		{
			SpawnMeteor();

			GlobalData.Player.SpendMana(UpdateManaCost);
			// Checked after paying, so the cast ends as soon as the remaining mana cannot cover
			// another meteor.
			if (GlobalData.Player.Mana < UpdateManaCost)
			{
				OnItemEnded();
			}
			
			_spawnTimer = 0f;
			// The first meteor waits out the initial 1 second; after that, meteors come every
			// MinSpawnInterval.
			_currentInterval = MinSpawnInterval;
		}
		
		_spawnTimer += Time.deltaTime;
	}

	private void SpawnMeteor()
	{
		// With the defaults, viewport x and y stay within 0.1 to 0.9, which keeps meteors off the
		// screen edges. The player's z is passed as the viewport depth.
		Vector3 randomViewportPos = GlobalData.GameCamera.Camera.ViewportToWorldPoint(new Vector3(Random.Range(MinHorizontal, MaxHorizontal), Random.Range(MinVertical, MaxVertical), GlobalData.Player.transform.position.z));

		if (Vector2.Distance(GlobalData.Player.VisualCenter.position, randomViewportPos) < MinDistanceToPlayer)
		{
			// A point too close to the player is pushed out to exactly MinDistanceToPlayer along
			// the same direction. The distance test above ignores z.
			randomViewportPos = GlobalData.Player.VisualCenter.position + (randomViewportPos-GlobalData.Player.VisualCenter.position).normalized * MinDistanceToPlayer;
		}

		GameObject obj = (GameObject) GameObject.Instantiate(UsePrefab, randomViewportPos, Quaternion.identity);

		RNRExplosive explosive = obj.GetComponent<RNRExplosive>();
		int damage = GlobalData.Player.HasTattoo ? DamageUpgraded : DamageNormal;
		
		explosive.ExplosionInfo.DamageInfo.StaticDamageHard = damage;
		explosive.ExplosionInfo.DamageInfo.StaticDamageNormal = damage;
	}
}
