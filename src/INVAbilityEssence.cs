/*
 * Consumable type that only holds an essence buff amount and its cap.
 */
using UnityEngine;

public class INVAbilityEssence : INVConsumable
{
    public int EssenceBuff = 20;
    public int EssenceBuffMax = 100;

    // Constructor
    public INVAbilityEssence()
        : base()
    {
    }
}
