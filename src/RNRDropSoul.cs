/*
 * Moves and collects a soul pickup worth Value souls. SetupSoul throws it in a random direction
 * and picks its icon by value. Each Update it drifts under drag, homes in on the player inside the
 * player's SoulSuckRadius, and adds its value to the inventory within PickupRadius.
 */
using System;
using UnityEngine;

public class RNRDropSoul : MonoBehaviour
{
	public int Value;

	public float PickupRadius = 0.2f;

	public float MaxEjectionForce = 10f;

	public float MinEjectionForce = 1f;

	public float Drag = 1f;

	public float PullForceStart = 0.5f;

	public float PullForceMax = 6f;

	public float PullAcceleration = 2f;

	public AudioClip PickupSFX;

	private Vector3 _movement = Vector3.zero;

	private Transform _transform;

	private float _suckTimer;

	private exSprite _sprite;

	private RNRSoundFX _soundFX;

	private void Awake()
	{
		this._sprite = base.GetComponentInChildren<exSprite>();
		this._transform = base.GetComponent<Transform>();
		this._soundFX = base.GetComponent<RNRSoundFX>();
	}

	private void Start()
	{
		if (RNRPlayArea.ActivePlayArea != null && !RNRPlayArea.ActivePlayArea.SecondaryObjects.Contains(base.gameObject))
		{
			// The soul is added once to the active play area's SecondaryObjects, and OnDisable
			// destroys it whenever it is disabled.
			RNRPlayArea.ActivePlayArea.SecondaryObjects.Add(base.gameObject);
		}
	}

	private void OnDisable()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void SetupSoul(int aValue)
	{
		this.Value = aValue;
		this._movement = UnityEngine.Random.insideUnitCircle * this.MaxEjectionForce;
		// Keeps a minimum speed: a roll of (0.05, 0) times 10 gives 0.5, which is rescaled to
		// length 1.
		if (this._movement.magnitude < this.MinEjectionForce)
		{
			this._movement = this._movement.normalized * this.MinEjectionForce;
		}
		this.SetupSprite();
	}

	private void Update()
	{
		if (GlobalData.Player == null)
		{
			return;
		}
		Vector2 toPlayer = GlobalData.Player.VisualCenter.position - this._transform.position;
		if (toPlayer.magnitude < this.PickupRadius)
		{
			GlobalData.Player.Inventory.GainSouls(this.Value);
			this._soundFX.PlaySFX(this.PickupSFX);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		if (toPlayer.magnitude < GlobalData.Player.SoulSuckRadius)
		{
			// Pull speed starts at PullForceStart and grows by PullAcceleration per second up to
			// PullForceMax. The defaults give 2.5 after one second and reach 6 at 2.75 seconds.
			// Leaving the radius resets the pull.
			this._movement = toPlayer.normalized * Mathf.Min(this.PullForceMax, this.PullForceStart + this._suckTimer * this.PullAcceleration);
			this._suckTimer += Time.deltaTime;
		}
		else
		{
			this._suckTimer = 0f;
		}
		this._transform.position += this._movement * Time.deltaTime;
		// Each frame removes Drag times deltaTime of the velocity, which is about 1.7% at 60 fps
		// with Drag 1.
		this._movement -= this._movement * Time.deltaTime * this.Drag;
	}

	private void SetupSprite()
	{
		exAtlas dropAtlas = GlobalData.Instance.DropAtlas;
		// Values of 25 and up use the large icon, 5 to 24 the medium one, and anything below 5 the
		// small one.
		if (this.Value >= 25)
		{
			this._sprite.SetSprite(dropAtlas, dropAtlas.GetIndexByName("PICKUP_SoulPickup_Large"), false);
		}
		else if (this.Value >= 5)
		{
			this._sprite.SetSprite(dropAtlas, dropAtlas.GetIndexByName("PICKUP_SoulPickup_Medium"), false);
		}
		else
		{
			this._sprite.SetSprite(dropAtlas, dropAtlas.GetIndexByName("PICKUP_SoulPickup_Small"), false);
		}
	}
}
