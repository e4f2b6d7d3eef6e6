using UnityEngine;

/// <summary>
/// A pooled homing particle that starts at a random heading and turns toward its target faster the
/// longer it lives.
/// </summary>
public class RNRCorruptionSoul : MonoBehaviour
{
	public ParticleSystem Particle;
	public float RotateSpeed = 5.0f;
	public float RotateSpeedIncreaseMod = 0.1f;
	public float MoveSpeed = 1.0f;
	public float ReachedDistance = 0.1f;
	public float StartVariance = 65.0f;
	public Color ShrineFlashColor = Color.red;

	public AudioClip ShootSFX;

	Transform _target;
	RNRSoundFX _soundFX;

	float _lifeTime = 0.0f;
	private float _currentRotateSpeed;

	void Awake()
	{
		_soundFX = GetComponent<RNRSoundFX>();
		_currentRotateSpeed = RotateSpeed;
	}

	public void SpawnSoul(Transform aStart, Transform aTarget)
	{
		Particle.Clear();

		transform.position = aStart.position;
		_target = aTarget;
		float spawnAngle = UnityHelper.Vector2ToAngle(aTarget.position - aStart.position);
		// Start heading is the direct line plus or minus StartVariance degrees (65 by default).
		spawnAngle += Random.Range(-StartVariance, StartVariance);
		transform.rotation = RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(spawnAngle));
		gameObject.SetActive(true);

		if (_soundFX == null)
			_soundFX = GetComponent<RNRSoundFX>();
		_soundFX.PlaySFX(ShootSFX);

		_currentRotateSpeed = RotateSpeed;
		_lifeTime = 0.0f;
	}

	void Update()
	{
		if (_target == null)
			return;

		Vector3 rotation = _target.position - transform.position;
		// z is ignored so steering stays in the XY plane.
		rotation.z = 0;

		// Check if we've reached our destination
		if (rotation.magnitude < ReachedDistance)
		{
			// Flashes the shrine only when the soul lands somewhere other than the player.
			if (GlobalData.Player == null || _target != GlobalData.Player.VisualCenter)
				RNRCorruptionShrine.Instance.FlashShrine(ShrineFlashColor);
			gameObject.SetActive(false);
			_target = null;
		}

		// Turn rate grows linearly with age, so a soul that misses its target at first still
		// curves in; _lifeTime restarts from zero on each respawn.
		_currentRotateSpeed = RotateSpeed + (_lifeTime * RotateSpeedIncreaseMod);

		_lifeTime += Time.deltaTime;
		transform.rotation = Quaternion.Lerp(transform.rotation, RNRHelper.GetZRotation(rotation), Time.deltaTime * _currentRotateSpeed);
		// Moves MoveSpeed units per second along its heading.
		transform.position += transform.right * MoveSpeed * Time.deltaTime;
	}
}
