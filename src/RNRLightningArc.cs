/*
 * Stretches a lightning sprite between two points: Place moves it to the start, turns it toward
 * the end, scales its x length by distance, picks tendril animations for that distance and moves
 * an optional hit effect to the end. Reactivation through Place resets the flash timer and plays
 * an attach sound. Update fades every child sprite's alpha along AlphaCurve over time since
 * activation, and loops the crackle clip whenever audio stops. Disabling hides the hit effect.
 */
using UnityEngine;

public class RNRLightningArc : MonoBehaviour 
{
	private RNRLightningTendril _tendrilOne; 
	private RNRLightningTendril _tendrilTwo; 
	public AnimationCurve AlphaCurve = UnityHelper.GenerateFlatCurve(); 
	private exSprite[]    _sprites = new exSprite[0]; 
	public GameObject HitEffect;
	private Vector3 _end = Vector3.zero; 
	
	public RNRDamageInfo DamageInfo;
	
	private float _flashTimer; 
	private Shader _flashShader; 
	
	public Vector3 End
	{
		get{ return _end; }
	}
	
	private void Awake()
	{
		RNRLightningTendril[] tendrils = GetComponentsInChildren<RNRLightningTendril>(); 
		
		for(int i = 0; i < tendrils.Length; i++)
		{
			// A tendril whose name contains "1" becomes the first one; every other tendril is
			// assigned to the second slot, so the last such one found stays there.
			if(tendrils[i].name.Contains("1"))
			{
				_tendrilOne = tendrils[i]; 
			}
			else
			{
				_tendrilTwo = tendrils[i]; 
			}
		}
		
		_sprites = GetComponentsInChildren<exSprite>(); 
		
		_soundFX = GetComponent<RNRSoundFX>(); 
		
		// Disable material sharing
		for(int i = 0; i < _sprites.Length; i++)
		{
			RNRMaterialInstanceDestructor destructor = RNRHelper.AddMaterialDestructor(_sprites[i].gameObject); 
			destructor.ActivateDestructor(); 
		}
	}
	
	private void Start()
	{
		_flashShader = Shader.Find("ex2D/Alpha Blended Flash");
	}
	
	private void OnDisable()
	{
		if(HitEffect != null)
		{
			HitEffect.SetActive(false);
		}
	}
	
	public AudioClip AttachSound; 

	public AudioClip CrackleSound; 
	private RNRSoundFX _soundFX; 
	
	public void SetLightningAnim(float aDistanceToTarget)
	{
		_tendrilOne.SetBestAnimation(aDistanceToTarget); 
		_tendrilTwo.SetBestAnimation(aDistanceToTarget); 
	}
	
	private void Update()
	{
		float alpha = AlphaCurve.Evaluate(_flashTimer); 
		alpha = Mathf.Clamp01(alpha); 

		for(int i = 0; i < _sprites.Length; i++)
		{
			exSprite sprite = _sprites[i]; 
			
			// The flash shader is applied on the first frame any sprite lacks it, so its _Multiply
			// alpha can be set below.
			if(sprite.renderer.material.shader != _flashShader)
			{
				sprite.renderer.material.shader = _flashShader;
			}
			
			Color color = sprite.renderer.material.GetColor("_Multiply"); 
			color.a = alpha; 
			sprite.renderer.material.SetColor("_Multiply", color); 
		}
		
		if(audio.isPlaying == false)
		{
			audio.loop = true; 
			audio.clip = CrackleSound; 
			audio.Play(); 
		}
		
		_flashTimer += Time.deltaTime; 
	}
	
	public void Place(Vector3 aStart, Vector3 aEnd)
	{
		Vector3 delta = aEnd - aStart; 
		
		Vector2 delta2d = new Vector2(delta.x, delta.y); 
		
		SetLightningAnim(delta2d.magnitude); 
		
		// Distance divided by tendril sprite width, times tendril scale: a distance of 4 with
		// width 2 and scale 0.5 gives an x scale of 1.0.
		float length = (delta2d.magnitude / _tendrilOne.Sprite.width) * _tendrilOne.transform.localScale.x; 
		
		transform.position = aStart; 
		transform.rotation = RNRHelper.GetZRotation(delta); 
		
		_end = aEnd; 
		
		if(HitEffect != null)
		{
			// Unparenting keeps the hit effect from taking the arc's rotation and the x scale set
			// just below.
			HitEffect.transform.parent = null; 
			HitEffect.SetActive(true); 
			HitEffect.transform.rotation = Quaternion.identity; 
			HitEffect.transform.position = transform.position + delta; 
		}
		
		transform.localScale = new Vector3(length, transform.localScale.y, 1.0f);
		
		// The flash fade and attach sound restart only when the arc was inactive, not on every
		// reposition.
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			
			_flashTimer = 0.0f; 
			
			if(AttachSound != null)
			{
				_soundFX.PlaySFX(AttachSound); 
			}
		}
	}
}
