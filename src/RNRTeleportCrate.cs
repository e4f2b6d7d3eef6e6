/*
 * After the player drops the movable object on this GameObject, swaps the player and the crate,
 * unless the crate is over a hole. The sequence runs as a coroutine that blocks input and plays
 * rack and box animations. It then centres the camera on the crate, swaps positions after
 * TeleportStartDelay, and restores input and legs once TeleportEndDelay has passed. It needs
 * RNRMovableObject, RNRSquashStretchAnimator, RNRSpriteEffects and RNRSwitchPresser on the same
 * GameObject.
 */
using UnityEngine;
using System.Collections;

public class RNRTeleportCrate : MonoBehaviour
{
	private RNRMovableObject _movableObject = null;
	private RNRSquashStretchAnimator _squashStretch = null;
	private RNRSpriteEffects _spriteEffects = null;
	private RNRSwitchPresser _switchPresser = null;
	
	public float TeleportStartDelay = 0.25f;
	public float TeleportEndDelay = 0.75f;
	
	public string RackSpriteAnim = string.Empty;
	public string RackSquashAnim = string.Empty;
	public string BoxSquashAnim = string.Empty;
	
	public Color BoxFlashColor = Color.white;
	public float FlashSpeed = 1.0f;
	
	private void Start()
	{
		_spriteEffects = GetComponent<RNRSpriteEffects>();
		_squashStretch = GetComponent<RNRSquashStretchAnimator>();
		_movableObject = GetComponent<RNRMovableObject>();
		_switchPresser = GetComponent<RNRSwitchPresser>();
		_movableObject.InteractionEnd += BeginTeleport;
	}
	
	private void BeginTeleport()
	{
		if(_movableObject.IsInHole == true)
		{
			return;
		}
		// The presser stays disabled for the whole sequence and is re-enabled at its end.
		_switchPresser.enabled = false;
		StartCoroutine("TeleportAfterSeconds");
	}
	
	private IEnumerator TeleportAfterSeconds()
	{
		// The flag is set before the one-frame yield; input is blocked only after it.
		GlobalData.Player.IsTeleporting = true;
		yield return new WaitForEndOfFrame();
		
		RNRGameManager.PreventInput();
		RNRPlayer player = GlobalData.Player;
		if(RackSpriteAnim != string.Empty)
		{
			player.SpriteAnimation.Play(RackSpriteAnim);
		}
		if(RackSquashAnim != string.Empty)
		{
			player.Actor.PlaySquashStretch(RackSquashAnim, true);
		}
		if(BoxSquashAnim != string.Empty)
		{
			_squashStretch.PlaySquashStretch(BoxSquashAnim, true);
		}
		_spriteEffects.FlashColors(Color.white, BoxFlashColor, FlashSpeed);
		player.HideLegs();
		GlobalData.GameCamera.SetTarget(transform);
		yield return new WaitForSeconds(TeleportStartDelay);
		// The crate goes to the player's shadow position, not the player's transform.
		Vector3 playerPos = player.HealthComponent.Shadow.transform.position;
		Vector3 boxPos = transform.position;
		player.transform.position = boxPos;
		transform.position = playerPos;
		GlobalData.GameCamera.FollowPlayer();
		// The second wait is the difference, so TeleportEndDelay is the total: 0.25 then 0.5,
		// ending at 0.75 seconds.
		yield return new WaitForSeconds(TeleportEndDelay - TeleportStartDelay);
		RNRGameManager.ResumeInput();
		player.ShowLegs();
		_switchPresser.enabled = true;
		GlobalData.Player.IsTeleporting = false;
	}
}
