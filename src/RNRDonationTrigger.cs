/*
 * Offers a soul donation after an interaction and rewards one exact amount with the vampiric ring.
 * When the interaction ends, a player holding any souls gets a donation panel and anyone else gets
 * a refusal prompt. Only the desired amount starts the reward coroutine, which ends by destroying
 * the trigger.
 */
using UnityEngine;
using System.Collections;

public class RNRDonationTrigger : RNRInteractableObject 
{
	public int MinDonation = 1;
	public int MaxDonation = 100;
	public int DesiredDonation = 50;
	public string PromptTextID = string.Empty;
	public string NotEnoughSoulsTextID = string.Empty;
	public string GiveRingImage = string.Empty;
	public string GiveRingTextID = string.Empty;

	protected override void Start()
	{
		base.Start();
		
		InteractionEnd += PopDonationPanel;
	}
	
	private void PopDonationPanel()
	{
		if(GlobalData.Player.Inventory.SoulCount > 0)
		{
			// The game object and method name are passed so the panel can send the chosen amount
			// back to CheckDonation.
			RNRGameManager.OpenDonationPanel(MinDonation, MaxDonation, PromptTextID, gameObject, "CheckDonation");
		}
		else
		{
			RNRGameManager.OpenDialogPrompt(string.Empty, NotEnoughSoulsTextID, null, string.Empty);
		}
	}
	
	public void CheckDonation(float aAmount)
	{
		if(aAmount == DesiredDonation)
		{
			StartCoroutine("GiveVampiricRing");
		}
	}
	
	private IEnumerator GiveVampiricRing()
	{
		yield return new WaitForEndOfFrame();
		
		GlobalData.Player.HasVampiricRing = true;
		RNRGameManager.OpenDialogPrompt(GiveRingImage, GiveRingTextID, null, string.Empty);
		
		RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.RIDDLE_MASTER);
		RNRAchievementHandler.CheckHoarderAchievement();
		
		Destroy(gameObject);
	}
}
