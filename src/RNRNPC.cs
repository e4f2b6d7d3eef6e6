/*
 * An NPC that opens its conversation when the interaction ends, or its shop only when it has no
 * conversation. Start fills unassigned references from components on the same object.
 */
using UnityEngine;

public class RNRNPC : RNRInteractableObject 
{
	public string Portrait;
	public RNRConversation Conversation;
	public RNRMerchant Merchant;


	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{	
		base.Start();
		
		if(Merchant == null)
		{
			Merchant = GetComponent<RNRMerchant>();
		}
		
		if(Conversation == null)
		{
			Conversation = GetComponent<RNRConversation>();
		}
		
		InteractionEnd += OpenShopOrBeginConversation;
	}
	
	private void OpenShopOrBeginConversation()
	{
		if(Conversation != null)
			RNRGameManager.OpenConversationPanel(Conversation);
		else if(Merchant != null)
			RNRGameManager.OpenShopPanel(Merchant, true);
	}
}
