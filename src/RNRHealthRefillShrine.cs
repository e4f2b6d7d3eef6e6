/*
 * Refills the player's health and mana while the interaction with the shrine continues. Begin
 * starts the sound and particles. Update heals one point of each whenever the timer passes
 * RefillInterval and keeps the particles at the player's shadow. End stops the effects, and
 * OnDestroy unsubscribes all three handlers.
 */
using UnityEngine;

public class RNRHealthRefillShrine : RNRInteractableObject 
{
	public ParticleSystem HealParticle;
	public float RefillInterval = 0.1f;
	public Color ScreenFlash = Color.black;
	public float ParticleZOffset = -2.0f;
	
	private float _timer = 0.0f;
	private AudioSource _audio;
	
	protected override void Start()
	{
		base.Start();

		InteractionBegin += BeginHealthRefill;
		InteractionUpdate += UpdateHealthRefill;
		InteractionEnd += EndHealthRefill;
		
		_audio = audio;

		if(HealParticle != null)
			HealParticle.Stop();		
	}
	
	private void OnDestroy()
	{
		InteractionBegin -= BeginHealthRefill;
		InteractionUpdate -= UpdateHealthRefill;
		InteractionEnd -= EndHealthRefill;
	}
	
	private void BeginHealthRefill()
	{
		if(_audio != null)
		{
			_audio.Play();
			_audio.volume = RNRSaveDataHandler.GetSFXVolume();
		}
		
		if(HealParticle != null)
			HealParticle.Play();
	}
	
	private void UpdateHealthRefill()
	{
		// The timer is checked before it advances, so at 60 fps with the 0.1 default a heal lands
		// about every seventh frame.
		if(_timer > RefillInterval)
		{
			GlobalData.Player.HealDamage(1);
			GlobalData.Player.HealMana(1);
			GlobalData.Player.FlashColor(ScreenFlash);
			_timer = 0.0f;
		}
		
		if(HealParticle != null)
			HealParticle.transform.position = GlobalData.Player.HealthComponent.Shadow.transform.position + (Vector3.forward * ParticleZOffset);		

		_timer += Time.deltaTime;									 
	}
	
	private void EndHealthRefill()
	{
		if(_audio != null)
			_audio.Stop();
		
		if(HealParticle != null)
			HealParticle.Stop();
	}
}
