// The people of a zone the player talks to: a villager, a merchant, the wizard of upgrades and a
// donation box, placed in a row east of the first zone's entrance.
using EventsDelegatesAndEnums;
using UnityEngine;

public static class Npcs
{
	public static readonly Vector3 VillagerPosition = new Vector3(12f, 0f, 0f);
	public static readonly Vector3 MerchantPosition = new Vector3(12f, 6f, 0f);
	public static readonly Vector3 WizardPosition = new Vector3(12f, 12f, 0f);
	public static readonly Vector3 DonationPosition = new Vector3(12f, 18f, 0f);

	public static void Create(RNRLevelData aLevelData)
	{
		if (aLevelData.LevelName != HostGame.FirstZone)
			return;
		Villager();
		Merchant();
		Wizard();
		Donation();
	}

	/// <summary>
	/// Talks when interacted with: a greeting offering Talk (on to a second section) or Leave.
	/// </summary>
	private static void Villager()
	{
		RNRConversationTrigger trigger = Interactable<RNRConversationTrigger>("Villager", VillagerPosition);
		RNRConversation conversation = Build.Add<RNRConversation>("Conversation", trigger.gameObject);
		conversation.DialogueSections.Add(Section("Villager", "NPC_VILLAGER_HELLO", DialogueAction.Talk, DialogueAction.Leave));
		conversation.DialogueSections.Add(Section("Villager", "NPC_VILLAGER_TALK", DialogueAction.Continue, DialogueAction.None));
		trigger.Conversations = new[] { conversation };
	}

	/// <summary>
	/// Greets with Shop (the item shop) or Leave; stocks a few items and the Item Bag.
	/// </summary>
	private static void Merchant()
	{
		RNRNPC npc = Interactable<RNRNPC>("Merchant", MerchantPosition);
		RNRMerchant merchant = npc.gameObject.AddComponent<RNRMerchant>();
		RNRMerchant.InitializeShopInfos(merchant);
		Stock(merchant, "Bit of Chaos", 100);
		Stock(merchant, "Bomb", 50);
		Stock(merchant, "Blood of the Innocent", 200);
		Stock(merchant, "Essence of Fire", 150);
		merchant.HasUniqueItem = true;
		merchant.UniqueItemName = "Item Bag";
		merchant.UniqueItemCost = 500;
		npc.gameObject.AddComponent<RNRConversation>().DialogueSections.Add(Section("Merchant", "NPC_MERCHANT_HELLO", DialogueAction.Shop, DialogueAction.Leave));
	}

	/// <summary>
	/// A merchant of the Wizard type: its Shop opens the upgrade shop.
	/// </summary>
	private static void Wizard()
	{
		RNRNPC npc = Interactable<RNRNPC>("Wizard", WizardPosition);
		npc.gameObject.AddComponent<RNRMerchant>().MerchantType = MerchantType.Wizard;
		npc.gameObject.AddComponent<RNRConversation>().DialogueSections.Add(Section("Wizard", "NPC_WIZARD_HELLO", DialogueAction.Shop, DialogueAction.Leave));
	}

	/// <summary>
	/// Takes 1 to 100 souls; exactly 50 is rewarded with the Vampiric Ring.
	/// </summary>
	private static void Donation()
	{
		RNRDonationTrigger trigger = Interactable<RNRDonationTrigger>("DonationBox", DonationPosition);
		trigger.MinDonation = 1;
		trigger.MaxDonation = 100;
		trigger.DesiredDonation = 50;
		trigger.PromptTextID = "DONATION_PROMPT";
		trigger.NotEnoughSoulsTextID = "DONATION_NOT_ENOUGH_SOULS";
		trigger.GiveRingTextID = "UPGRADE_VAMPIRICRING_NAME";
	}

	private static T Interactable<T>(string aName, Vector3 aPosition) where T : RNRInteractableObject
	{
		GameObject obj = Build.Obj(aName);
		obj.transform.position = aPosition;
		obj.AddComponent<RNRSoundFX>();
		T interactable = obj.AddComponent<T>();
		interactable.MaxInteractionDistance = 2f;
		// Interact talks here instead of raising the shield.
		interactable.IsShieldUsable = false;
		interactable.InteractPrompt = Build.Obj("InteractPrompt", obj);
		return interactable;
	}

	/// <summary>
	/// A line spoken by aSpeaker (right) to the player (left), offering up to two actions.
	/// </summary>
	private static RNRDialogueSection Section(string aSpeaker, string aTextID, DialogueAction aOption1, DialogueAction aOption2)
	{
		RNRDialogueSection section = new RNRDialogueSection();
		section.LeftCharacter = "Rack";
		section.RightCharacter = aSpeaker;
		section.RightPortrait = "PORTRAIT_" + aSpeaker;
		section.IsArrowLeft = false;
		section.TextID = aTextID;
		section.Options = new[] { aOption1, aOption2, DialogueAction.None };
		return section;
	}

	private static void Stock(RNRMerchant aMerchant, string aItemName, int aCost)
	{
		RNRShopItemInfo info = aMerchant.GetItemInfo(aItemName);
		info.IsItemStocked = true;
		info.PurchaseCost = aCost;
		info.SellValue = aCost / 2;
	}
}
