/*
 * Shows one boss's health as a fill sprite scaled along x over a background. SetBoss moves the
 * damage, heal and kill handlers from the previous health component to the new one. Those events
 * then rescale the fill or hide both sprites.
 */
using UnityEngine;

public class RNRBossHealthBar : MonoBehaviour 
{
	public exSprite BarFill;
	
	public exSprite BarBackground;
	
	public RNRHealthComponent _health;
	
	void Start() {
		BarFill.enabled = false;
		BarBackground.enabled = false;
	}
	
	public void SetBoss(RNRHealthComponent aHealth)
	{
		// Passing the current component again returns here, so its handlers are never subscribed
		// twice.
		if (aHealth == _health) return;
		
		if (_health != null)
		{
			_health.DamageTaken -= UpdateHealthBar;
			
			_health.DamageHealed -= UpdateHealthBar;
			
			_health.Killed -= HideHealthBar;
			
			_health = null;
		}
		
		_health = aHealth;
		
		if (_health != null)
		{
			_health.DamageTaken += UpdateHealthBar;
			
			_health.DamageHealed += UpdateHealthBar;
			
			_health.Killed += HideHealthBar;
			
			BarFill.enabled = true;
			BarBackground.enabled = true;
			
			// This is called after subscribing, so any event it raises already reaches
			// UpdateHealthBar.
			_health.OnDamageHealed();
		}
		else
		{
			BarFill.enabled = false;
			BarBackground.enabled = false;
			
			BarFill.Commit();
			BarBackground.Commit();
		}
	}
	
	private void UpdateHealthBar(RNRDamageInfo aDamageInfo)
	{
		UpdateHealthBar();
	}
	
	private void UpdateHealthBar()
	{
		// The health ratio becomes the x scale and y is kept, so a ratio of 0.5 draws the fill at
		// half width.
		BarFill.scale = new Vector2(_health.HealthRatio, BarFill.scale.y);
			
		BarFill.Commit();
	}
	
	private void HideHealthBar()
	{
		BarFill.enabled = false;
		
		BarBackground.enabled = false;
	}
}
