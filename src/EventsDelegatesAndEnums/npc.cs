/*
 * Enumerations for NPC interaction: conversation selection modes, merchant kinds, and actions a
 * dialogue choice can carry.
 */
namespace EventsDelegatesAndEnums
{
	public enum ConversationSelectMode
	{
		Default
	}

	public enum MerchantType
	{
		BabaYaga, Wizard, Standard
	}

	public enum DialogueAction
	{
		None,
		Continue,
		Shop,
		Talk,
		Leave,
		Yes,
		No,
		Horrible1,
		Horrible2,
		Horrible3
	}
}
