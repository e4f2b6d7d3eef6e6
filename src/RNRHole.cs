/*
 * Handles the player falling into a hole or off a cliff. Entering the trigger locks input,
 * disables the player's health component and freezes active enemies. Update then drops the player
 * downward under gravity for a cliff, or slides the player toward HoleFallCenter for a hole.
 * CompleteFall places the player at a return point, moves nearby enemies aside and hands the
 * camera back. A coroutine then applies DamageInfo after 2.6 seconds, resumes input and unfreezes
 * the enemies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RNRHole : MonoBehaviour
{
	public float FallDistance = 10f;

	public float FallSpeed = 5f;

	public float FallDelay = 0.4f;

	public bool IsCliff;

	public Transform HoleFallCenter;

	public float FallLengthHole = 0.8f;

	public float CliffGravity = 0.1f;

	public Transform[] ReturnPoints = new Transform[0];

	public RNRDamageInfo DamageInfo = new RNRDamageInfo();

	public AudioClip FallHoleSound;

	private bool _isFalling;

	private float _fallTimer;

	private GameObject _tempCameraHolder;

	private Vector3 _holeFallStart = Vector3.zero;

	private float _speed;

	private RNRSoundFX _soundFX;

	private List<RNRFreezeEffect> _activeEnemies = new List<RNRFreezeEffect>();

	private void Start()
	{
		this.DamageInfo.IsApplyKnockback = false;
		// A child object that serves as a fixed camera target during cliff falls.
		this._tempCameraHolder = new GameObject("Hole Camera Holder");
		this._tempCameraHolder.transform.parent = base.transform;
		this._soundFX = base.GetComponent<RNRSoundFX>();
	}

	private void OnTriggerEnter(Collider aOther)
	{
		if (aOther.CompareTag("Player"))
		{
			// No fall starts while the player is already falling, stunned or frozen, or on a
			// ladder.
			if (GlobalData.Player.IsInHole || GlobalData.Player.IsStunnedOrFrozen || GlobalData.Player.IsInLadder)
			{
				return;
			}
			this.BeginFall();
		}
	}

	private void BeginFall()
	{
		GlobalData.Player.IsInHole = true;
		GlobalData.Player.EndAllPlayerActions();
		RNRGameManager.PreventInput();
		GlobalData.Player.HealthComponent.enabled = false;
		if (this.IsCliff)
		{
			// The player falls westward when standing east of the cliff's origin.
			bool isWestFall = GlobalData.Player.transform.position.x > base.transform.position.x;
			GlobalData.Player.SendMessage("SetFallDirection", isWestFall);
			GlobalData.Player.SetAnimationState("Fall Cliff");
			this._tempCameraHolder.transform.position = GlobalData.Player.VisualCenter.position;
			// The camera is pinned to a point that stays put, so the player drops out of view; the
			// same point is the reference for FallDistance.
			GlobalData.GameCamera.SetTarget(this._tempCameraHolder.transform);
			this._holeFallStart = GlobalData.Player.VisualCenter.position;
		}
		else
		{
			GlobalData.Player.SetAnimationState("Fall Hole");
			this._holeFallStart = GlobalData.Player.VisualCenter.position;
		}
		if (this.FallHoleSound != null)
		{
			this._soundFX.PlaySFX(this.FallHoleSound);
		}
		this._isFalling = true;
		this._fallTimer = 0f;
		this._speed = this.FallSpeed;
		this.FreezeActiveEnemies();
	}

	private void CompleteFall()
	{
		// The return point is chosen relative to where the player began falling.
		Transform closestObject = UnityHelper.GetClosestObject(this._holeFallStart, this.ReturnPoints, false, new string[0]);
		// Enemies closer to the return point than their radius plus twice the player's radius are
		// moved that far out, along the line from the hole centre through the return point.
		for (int i = 0; i < RNRActor.Actors.Count; i++)
		{
			RNRActor actor = RNRActor.Actors[i];
			if (actor.CompareTag("Enemy"))
			{
				float pushDistance = actor.Radius + GlobalData.Player.Radius * 2f;
				if (Vector2.Distance(closestObject.position, actor.VisualCenter.position) < pushDistance)
				{
					Vector3 awayFromHole = closestObject.position - ((this.HoleFallCenter != null) ? this.HoleFallCenter.position : base.transform.position);
					actor.transform.position = closestObject.position + awayFromHole.normalized * pushDistance;
				}
			}
		}
		GlobalData.Player.transform.position = closestObject.position;
		GlobalData.Player.SetAnimationState("Teleport");
		GlobalData.GameCamera.FollowPlayer();
		this._isFalling = false;
		GlobalData.Player.IsInHole = false;
		GlobalData.Player.HealthComponent.enabled = true;
		// Input stays locked until this coroutine finishes, so the player cannot act between the
		// teleport and the damage.
		base.StartCoroutine("TakeDamageAfterSeconds");
	}

	private void Update()
	{
		if (!this._isFalling)
		{
			return;
		}
		if (this.IsCliff)
		{
			if (this._fallTimer > this.FallDelay)
			{
				// Nothing moves until FallDelay has passed. Speed then starts at FallSpeed and
				// grows by CliffGravity per second, for example from 5 to 5.1 after one second
				// with the defaults.
				if ((this._tempCameraHolder.transform.position - GlobalData.Player.transform.position).magnitude > this.FallDistance)
				{
					this.CompleteFall();
					return;
				}
				GlobalData.Player.transform.position += Vector3.down * this._speed * Time.deltaTime;
				this._speed += this.CliffGravity * Time.deltaTime;
			}
		}
		else
		{
			if (this._fallTimer > this.FallLengthHole)
			{
				this.CompleteFall();
				return;
			}
			if (this.HoleFallCenter != null)
			{
				// The player reaches HoleFallCenter when the timer hits FallLengthHole; without a
				// centre the player stays in place until the timer ends the fall.
				GlobalData.Player.transform.position = Vector3.Lerp(this._holeFallStart, this.HoleFallCenter.position, Mathf.Clamp01(this._fallTimer / this.FallLengthHole));
			}
		}
		this._fallTimer += Time.deltaTime;
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(base.transform.position, "Hole");
		if (this.IsCliff)
		{
			return;
		}
		Gizmos.color = Color.green;
		for (int i = 0; i < this.ReturnPoints.Length; i++)
		{
			Transform returnPoint = this.ReturnPoints[i];
			if (!(returnPoint == null))
			{
				Gizmos.DrawCube(returnPoint.position, new Vector3(0.2f, 0.05f, 0.25f));
				Gizmos.DrawCube(returnPoint.position, new Vector3(0.05f, 0.2f, 0.25f));
			}
		}
	}

	private IEnumerator TakeDamageAfterSeconds()
	{
		yield return new WaitForSeconds(2.6f);
		GlobalData.Player.TakeDamage(this.DamageInfo);
		yield return new WaitForEndOfFrame();
		GlobalData.Player.ShowLegs();
		RNRGameManager.ResumeInput();
		this.UnFreezeEnemies();
		yield break;
	}

	private void FreezeActiveEnemies()
	{
		RNRFreezeEffect[] array = UnityEngine.Object.FindObjectsOfType<RNRFreezeEffect>();
		foreach (RNRFreezeEffect rnrfreezeEffect in array)
		{
			// Only freeze effects that are not already stunned or frozen and not tagged Player are
			// disabled and remembered, so UnFreezeEnemies re-enables just those.
			if (!(rnrfreezeEffect == null) && !rnrfreezeEffect.IsStunnedOrFrozen && !(rnrfreezeEffect.tag == "Player"))
			{
				rnrfreezeEffect.DisableObject();
				this._activeEnemies.Add(rnrfreezeEffect);
			}
		}
	}

	private void UnFreezeEnemies()
	{
		for (int i = 0; i < this._activeEnemies.Count; i++)
		{
			RNRFreezeEffect rnrfreezeEffect = this._activeEnemies[i];
			if (!(rnrfreezeEffect == null))
			{
				rnrfreezeEffect.EnableObject();
			}
		}
		// Clearing the list lets the next fall start with an empty one.
		this._activeEnemies.Clear();
	}
}
