/*
 * A ghost NPC that plays a timed death sequence after its soul-giving conversation, granting a
 * soul or Sally's soul. Start destroys the ghost at once if its save string is already recorded.
 * InteractionBegin flags the chosen conversation, and LateUpdate starts the coroutine once no UI
 * panels remain open. While the sequence runs, input is blocked every frame. The sequence records
 * the save string, so later loads skip the ghost.
 */
using UnityEngine;
using System.Collections;

public class RNRGhostNPC : RNRConversationTrigger
{
	private bool IsPreventInput = false;
	private bool IsGiveSoul = false;
	private bool IsGiveSoulStarted = false;

	public RNRSpriteEffects SpriteEffects;
	public Color GhostDeathFlash;
	public Color GhostFadeColor;
	public Color RackFlashColor;
	public GameObject GhostDeathParticle;
	public GameObject ShootAtPlayerBullet;
	public GameObject PlayerGainsSoulParticle;

	public float ShootAtPlayerDelay = 0.5f;
	public float GiveSoulDelay = 1.0f;
	public float GhostDestroyDelay = 1.5f;
	public float StartEffectsDelay = 0.0f;

	public int GiveSoulConvoIndex = 0;
	public string SaveString;
	public bool IsSally = false;

	protected override void Start()
	{
		if(GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(SaveString))
			Destroy(gameObject);

		base.Start();	

		InteractionBegin += BeginEventSearch;
	}

	private void BeginEventSearch()
	{
		if(ActiveConversation == GiveSoulConvoIndex)
			IsGiveSoul = true;
	}

	private void LateUpdate()
	{
		if(IsPreventInput)
		{
			RNRGameManager.PreventInput();
		}
		else
		{
			if(IsGiveSoul)
			{
				// IsGiveSoulStarted stops a second start, and the panel count holds the sequence
				// back until the conversation UI has closed.
				if(!IsGiveSoulStarted && RNRGameManager.Instance.InputHandler.ActivePanels.Count <= 0)
				{
					IsPreventInput = true;

					StartCoroutine("IsGiveSoulBegin");
				}
			}
		}
	}

	private IEnumerator IsGiveSoulBegin()
	{
		RNRGameManager.PreventInput();

		IsGiveSoulStarted = true;
		IsGiveSoul = false;

		yield return new WaitForSeconds(StartEffectsDelay);

		SpriteEffects.FlashColors(Color.white, GhostDeathFlash);

		Instantiate(GhostDeathParticle, transform.position, GhostDeathParticle.transform.rotation);

		// Each delay is a time measured from the coroutine start, so every wait subtracts the one
		// before it. With 0, 0.5, 1.0 and 1.5, the bullet fires at 0.5 s, the soul is given at 1.0
		// s and the ghost is destroyed at 1.5 s.
		yield return new WaitForSeconds(ShootAtPlayerDelay - StartEffectsDelay);

		GameObject go = (GameObject) Instantiate(ShootAtPlayerBullet, transform.position, RNRHelper.GetZRotation(transform.position - GlobalData.Player.VisualCenter.position));
		go.GetComponent<RNRProjectile>().FollowTarget = GlobalData.Player.VisualCenter;

		yield return new WaitForSeconds(GiveSoulDelay - ShootAtPlayerDelay);

		Instantiate(PlayerGainsSoulParticle, GlobalData.Player.transform.position, PlayerGainsSoulParticle.transform.rotation);
		GlobalData.Player.FlashColor(RackFlashColor);
		
		if(SaveString != string.Empty)
			GlobalData.Instance.ActiveSaveData.AddLevelProperty(SaveString);

		if(!IsSally)
		{
			GlobalData.Player.Inventory.GainSOTI(1);
		}
		else
		{
			GlobalData.Instance.ActiveSaveData.AddLevelProperty(RNRSaveStrings.HasSallySoul);
			GlobalData.UIManager.InventoryUI.SallySoul.enabled = true;
		}
		
		SpriteEffects.FlashColors(new Color(0, 0, 0, 0), GhostDeathFlash);
		
		yield return new WaitForSeconds(GhostDestroyDelay - GiveSoulDelay);
		
		Destroy(gameObject);
		
		IsPreventInput = false;
		RNRGameManager.ResumeInput();
	}
	
	private void OnDestroy()
	{
		if(!RNRGameManager.IsAllowInput)
			RNRGameManager.ResumeInput();
	}
}
