using UnityEngine;

/// <summary>
/// Base of the slot A abilities: a mana cost checked before use, two buyable upgrades, and essence
/// charges that swap DamageNormal for DamageBuffed until they are spent.
/// </summary>
[System.Serializable]
public class INVAbility : INVUsableItem
{
	public GameObject UsePrefab;
	public int ManaCost = 1;
	public int DamageNormal = 1;
	public int DamageBuffed = 2;
	public EventsDelegatesAndEnums.DamageType DamageType;
	public bool HasPrimaryUpgrade;
	public bool HasSecondaryUpgrade;
	public int EssenceBuffCount;

	/// <summary>
	/// Use is refused while the player holds less mana than ManaCost; the cost itself is spent by
	/// each ability where its effect lands.
	/// </summary>
	public override bool CanBeUsed()
	{
		return GlobalData.Player.Mana >= ManaCost;
	}

	/// <summary>
	/// Charges add up, so a second essence used before the first runs out extends the buff.
	/// </summary>
	public void BuffAbility(int aBuffCount)
	{
		EssenceBuffCount += aBuffCount;
	}
}
