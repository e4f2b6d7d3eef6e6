/*
 * Enumerations describing damage: its element, the approach conditions it requires, and whether
 * the amount is fixed or a share of health.
 */
namespace EventsDelegatesAndEnums
{
    public enum DamageType
    {
        Normal,
        Fire,
        Ice,
        Poison,
        Shadow,
        Light,
        Undefined,
        Reclaimer
    }

    public enum DamageRequirements
    {
        /// <summary>
        /// None is zero; FromFront and FromBelow are distinct bits.
        /// </summary>
        None = 0,
        FromFront = 1,
        FromBelow = 2
    }

    public enum DamageMethod
    {
        Static,
        PercentMaxHealth,
        PercentCurrentHealth
    }
}
