using UnityEngine;

public class RNRFloatingHealthBar : MonoBehaviour
{
    public exSprite BarFill;
    private RNRHealthComponent _health;

    public RNRHealthComponent Health { get { return _health; } }

    /// <summary>
    /// Subscribes to the health events; Killed is unsubscribed when the bar is destroyed.
    /// </summary>
    public void SetupHealthBar(RNRHealthComponent aHealth)
    {
        _health = aHealth;
        _health.DamageTaken += UpdateHealthBar;
        _health.Killed += DestroyHealthBar;
    }
    //updates the fill bar when the enemy is taking or healing damage
    private void UpdateHealthBar(RNRDamageInfo aDamageInfo)
    {
        // Scales the fill horizontally by HealthRatio.
        BarFill.scale = new Vector2(Health.HealthRatio, 1.0f);
    }

    //destroys the health bar when the enemy dies, clears the delegates as well
    private void DestroyHealthBar()
    {
        _health.Killed -= DestroyHealthBar;
        // RequireReceiver logs an error if no parent handles RemoveHealthBar. The bar is then
        // unparented before it is destroyed.
        SendMessageUpwards("RemoveHealthBar", this, SendMessageOptions.RequireReceiver);
        this.transform.parent = null;
        Destroy(gameObject);
    }
}
