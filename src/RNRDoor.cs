/*
 * Drives a sprite door whose collider is its state: an enabled collider blocks and means closed.
 * Open and Close start a transition that flips the collider at once, plays a sound and an optional
 * squash-stretch, and lets Update step the sprite animation on unscaled time up to the last frame.
 * There the matching Complete method toggles Ladder and raises OpenComplete or CloseComplete.
 * ToggleOpen jumps straight to either end state and is what Start uses, unless SetInitialized ran
 * first. A key door takes a player key on contact, records itself in the save, and opens after
 * OpenDelay.
 */
using System;
using System.Collections;
using UnityEngine;

public class RNRDoor : MonoBehaviour
{
	public exSprite Sprite;

	public bool IsPauseTimeOnOpen;

	public bool IsAllowPlayerInterrupt;

	public Vector3 DoorOriginOffset = Vector3.zero;

	public float PlayerInterruptDistance = 0.5f;

	public string OpenAnimation = string.Empty;

	public string OpenSquashStretch = string.Empty;

	public string CloseAnimation = string.Empty;

	public string CloseSquashStretch = string.Empty;

	public EventsDelegatesAndEnums.CardinalDirection DoorDirection = EventsDelegatesAndEnums.CardinalDirection.North;

	public float OpenDelay = 0.5f;

	public GameObject Ladder;

	public bool IsStartOpen;

	public bool IsKeyDoor;

	public AudioClip OpenSound;

	public AudioClip CloseSound;

	private exSpriteAnimState _anim;

	private int _currentFrame;

	private float _animTimer;

	private bool _isOpening;

	private bool _isClosing;

	private RNRSquashStretchAnimator _squashStretch;

	private RNRSoundFX _soundFX;

	private RNRMessenger _messenger;

	private bool _isAutoSetup = true;

	private Transform _transform;

	private bool _keyLockOpening;

	private float _keyOpenTimer;

	public event EventsDelegatesAndEnums.NotifyHandler CloseComplete;

	public event EventsDelegatesAndEnums.NotifyHandler OpenComplete;

	public bool IsOpen
	{
		get
		{
			// This is true as soon as an opening starts, because SetDoorOpen runs in BeginDoorOpen
			// and not at completion.
			return !base.collider.enabled;
		}
	}

	public bool IsPlayerInterrupting
	{
		get
		{
			// Measured in 2D from the door position plus DoorOriginOffset; it is false when
			// interrupting is disabled or there is no player.
			return !(GlobalData.Player == null) && this.IsAllowPlayerInterrupt && Vector2.Distance(this._transform.position + this.DoorOriginOffset, GlobalData.Player.VisualCenter.position) <= this.PlayerInterruptDistance;
		}
	}

	private void Awake()
	{
		if (this.Sprite == null)
		{
			this.Sprite = base.GetComponent<exSprite>();
		}
		this._soundFX = base.GetComponent<RNRSoundFX>();
		this._messenger = base.GetComponent<RNRMessenger>();
		this._transform = base.transform;
		this._squashStretch = base.GetComponent<RNRSquashStretchAnimator>();
		if (this._soundFX == null)
		{
			this._soundFX = base.gameObject.AddComponent<RNRSoundFX>();
		}
	}

	public void SetInitialized()
	{
		this._isAutoSetup = false;
	}

	private void Start()
	{
		// SetInitialized must run before Start to skip this, leaving the door in whatever state it
		// was set up with.
		if (!this._isAutoSetup)
		{
			return;
		}
		if (this.IsKeyDoor && GlobalData.Instance.ActiveSaveData.OpenKeyDoors.Contains(base.name))
		{
			this.ToggleOpen(true);
		}
		else
		{
			this.ToggleOpen(this.IsStartOpen);
		}
	}

	[RNRMessengableAttribute]
	public void Open()
	{
		// If the door is already open, only the completion side effects (ladder and event) fire,
		// so listeners are still notified.
		if (this.IsOpen)
		{
			this.OnOpenComplete();
			return;
		}
		if (this.IsPauseTimeOnOpen)
		{
			// Time stays frozen until CompleteDoorOpen runs or a BeginDoorClose interrupts the
			// opening; the frames advance on unscaled time, so the animation still plays.
			Time.timeScale = 0f;
		}
		this.BeginDoorOpen();
	}

	[RNRMessengableAttribute]
	public void Close()
	{
		if (!this.IsOpen)
		{
			this.OnCloseComplete();
			return;
		}
		if (this.IsPlayerInterrupting)
		{
			// Closing waits while the player stands within PlayerInterruptDistance; the coroutine
			// checks again at the end of every frame.
			base.StartCoroutine("CloseDoorWhenAble");
		}
		else
		{
			this.BeginDoorClose();
		}
	}

	private IEnumerator CloseDoorWhenAble()
	{
		while (this.IsPlayerInterrupting)
		{
			yield return new WaitForEndOfFrame();
		}
		this.BeginDoorClose();
		yield break;
	}

	[RNRMessengableAttribute]
	public void ToggleDoorState()
	{
		if (this.IsOpen)
		{
			this.Close();
		}
		else
		{
			this.Open();
		}
	}

	private void BeginDoorOpen()
	{
		this._anim = this.Sprite.spanim.GetAnimation(this.OpenAnimation);
		// Mirrors the current frame so that a reversed transition resumes at the matching pose.
		// With 6 frames, a closed door sits at frame 5, so opening starts at 0; a close
		// interrupted at frame 2 opens from frame 3. This relies on the open and close clips
		// having the same frame count.
		this._currentFrame = this._anim.frameTimes.Count - 1 - this._currentFrame;
		this.SetAnimFrame();
		this._isOpening = true;
		this._isClosing = false;
		this.SetDoorOpen(true);
		this._soundFX.PlaySFX(this.OpenSound);
		if (this._squashStretch != null && this.OpenSquashStretch != string.Empty)
		{
			this._squashStretch.PlaySquashStretch(this.OpenSquashStretch);
		}
	}

	private void CompleteDoorOpen()
	{
		if (this.IsPauseTimeOnOpen)
		{
			Time.timeScale = 1f;
		}
		this._isOpening = false;
		this._isClosing = false;
		this._currentFrame = this._anim.frameTimes.Count - 1;
		this.OnOpenComplete();
	}

	private void BeginDoorClose()
	{
		this._anim = this.Sprite.spanim.GetAnimation(this.CloseAnimation);
		this._currentFrame = this._anim.frameTimes.Count - 1 - this._currentFrame;
		this.SetAnimFrame();
		// An opening that paused time never reaches CompleteDoorOpen once it is reversed, so time
		// is restored here.
		if (this._isOpening && this.IsPauseTimeOnOpen)
		{
			Time.timeScale = 1f;
		}
		this._isOpening = false;
		this._isClosing = true;
		this.SetDoorOpen(false);
		this._soundFX.PlaySFX(this.CloseSound);
		if (this._squashStretch != null && this.CloseSquashStretch != string.Empty)
		{
			this._squashStretch.PlaySquashStretch(this.CloseSquashStretch);
		}
	}

	private void CompleteDoorClose()
	{
		this._isOpening = false;
		this._isClosing = false;
		this._currentFrame = this._anim.frameTimes.Count - 1;
		this.OnCloseComplete();
	}

	private void Update()
	{
		if (this._isOpening || this._isClosing)
		{
			this.HandleDoorTransition();
		}
		if (this.IsKeyDoor && !this.IsOpen && this._keyLockOpening)
		{
			// The timer is checked before it is incremented, so Open runs on the first frame after
			// more than OpenDelay seconds have built up.
			if (this._keyOpenTimer > this.OpenDelay)
			{
				this.Open();
				this._keyLockOpening = false;
			}
			this._keyOpenTimer += Time.deltaTime;
		}
	}

	private void HandleDoorTransition()
	{
		// Reaching the last frame ends the transition, and _isOpening decides which completion
		// runs.
		if (this._currentFrame == this._anim.frameTimes.Count - 1)
		{
			if (this._isOpening)
			{
				this.CompleteDoorOpen();
			}
			else
			{
				this.CompleteDoorClose();
			}
			return;
		}
		// Each frame is held until its own frameTimes entry is exceeded; SetAnimFrame resets the
		// timer on every step.
		if (this._animTimer > this._anim.frameTimes[this._currentFrame])
		{
			this.IncrementFrame();
		}
		this._animTimer += GameTimer.DeltaTimeUnscaled;
	}

	private void SetAnimFrame()
	{
		this.Sprite.SetSprite(this.Sprite.atlas, this._anim.clip.frameInfos[this._currentFrame].index, false);
		this._animTimer = 0f;
	}

	private void IncrementFrame()
	{
		this._currentFrame++;
		this.SetAnimFrame();
	}

	private void SetDoorOpen(bool aState)
	{
		base.collider.enabled = !aState;
	}

	public void ToggleOpen(bool aOpen)
	{
		if (aOpen)
		{
			this._anim = this.Sprite.spanim.GetAnimation(this.OpenAnimation);
			// Shows the clip's last frame directly, with no animation and no sound.
			this.Sprite.SetSprite(this.Sprite.atlas, this._anim.clip.frameInfos[this._anim.frameTimes.Count - 1].index, false);
			this.CompleteDoorOpen();
			this.SetDoorOpen(true);
		}
		else
		{
			this._anim = this.Sprite.spanim.GetAnimation(this.CloseAnimation);
			this.Sprite.SetSprite(this.Sprite.atlas, this._anim.clip.frameInfos[this._anim.frameTimes.Count - 1].index, false);
			this.CompleteDoorClose();
			this.SetDoorOpen(false);
		}
		this.Sprite.Commit();
	}

	public void OnCloseComplete()
	{
		if (this.Ladder != null)
		{
			this.Ladder.SetActive(false);
		}
		if (this.CloseComplete != null)
		{
			this.CloseComplete();
		}
	}

	public void OnOpenComplete()
	{
		if (this.Ladder != null)
		{
			this.Ladder.SetActive(true);
		}
		if (this.OpenComplete != null)
		{
			this.OpenComplete();
		}
	}

	private void OnCollisionEnter(Collision aCollision)
	{
		// _keyLockOpening keeps repeated collisions from spending a second key before the door
		// opens.
		if (this.IsKeyDoor && !this.IsOpen && !this._keyLockOpening && aCollision.gameObject.tag == "Player" && GlobalData.Player.Inventory.KeyCount > 0)
		{
			this._keyLockOpening = true;
			this._keyOpenTimer = 0f;
			GlobalData.Player.Inventory.UseKey(1);
			// Saved by object name, which Start checks so the door opens again when the level
			// loads.
			GlobalData.Instance.ActiveSaveData.AddOpenKeyDoor(base.name);
		}
	}

	private void OnDrawGizmos()
	{
		if (this.IsAllowPlayerInterrupt)
		{
			Gizmos.DrawWireSphere(base.transform.position, this.PlayerInterruptDistance);
		}
	}
}
