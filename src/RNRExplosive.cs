/*
 * Turns an object into an explosive that, when triggered, spawns an explosion from ExplosionInfo,
 * shakes the camera by distance, and plays sound, particles and an optional sprite animation. It
 * then raises ExplosionTriggered for listeners such as the shrapnel, vortex and timer components.
 * Triggers come from the health component's Killed event, from colliding with a tagged object, or
 * from other code calling TriggerExplosion.
 */
using UnityEngine;

public class RNRExplosive : MonoBehaviour
{
    public event EventsDelegatesAndEnums.NotifyHandler ExplosionTriggered;

    public GameObject ExplosionParticle;
    public GameObject ExplosionObject;

    public exSprite Sprite;

    public RNRExplosionInfo ExplosionInfo;

    private RNRSoundFX _soundFX;
    public AudioClip ExplodeSound;

    public Vector3 ExplosionParticleOffset = Vector3.zero;
    public Vector3 ExplosionObjectOffset = Vector3.zero;

    public string ExplodeAnimation = string.Empty;

    public bool IsExplodeOnDeath = true;

    public bool IsShakeCamera = true;
    public float ShakeStrength = 5f;
    public float MaxShakeDistance = 4f;

    public bool IsTriggerOnTouch = true;

    /// <summary>
    /// List of tags that can set this explosive off when colliding
    /// </summary>
    public System.Collections.Generic.List<string> Triggerables = new System.Collections.Generic.List<string>();
	
    protected virtual void Awake()
    {
        _soundFX = GetComponent(typeof (RNRSoundFX)) as RNRSoundFX;
    }

	// Use this for initialization
	protected virtual void Start () 
    {
        if (IsExplodeOnDeath)
        {
            RNRHealthComponent health = GetComponent<RNRHealthComponent>();
            if (health != null)
            {
                health.Killed += TriggerExplosion;
            }
        } 
	}

    public void TriggerExplosion()
    {
        // Disabling this component turns further triggers into no-ops; RNRTimedExplosive does this
        // once the explosion has fired.
        if (!enabled)
            return;

        RNRHelper.SpawnExplosion(this.transform.position, ExplosionInfo);

        if (IsShakeCamera) 
            ShakeCamera();

        _soundFX.StopSounds();
        if (ExplodeSound != null)
        {
            _soundFX.PlaySFX(ExplodeSound);
        }

        if (ExplosionParticle != null)
        {
            GameObject.Instantiate(ExplosionParticle, this.transform.position + ExplosionParticleOffset, ExplosionParticle.transform.rotation);
        }

        // The object destroys itself after the explode clip's length only when that clip exists;
        // otherwise this method leaves it in place.
        if (Sprite != null && ExplodeAnimation != string.Empty)
        {
            exSpriteAnimState highlightAnim = Sprite.spanim.GetAnimation(ExplodeAnimation);
            
            if (highlightAnim != null)
            {
                Sprite.spanim.Play(ExplodeAnimation);
                Destroy(this.gameObject, highlightAnim.length);
            }
        }

        if (ExplosionObject != null)
        {
            GameObject.Instantiate(ExplosionObject, this.transform.position + ExplosionObjectOffset, Quaternion.identity);
        }

        OnExplosionTriggered();
    }

    void ShakeCamera()
    {
        // This is the ratio of player distance to MaxShakeDistance. At 2 units with the default 4
        // it is 0.5, giving a shake of 5 × 0.5 = 2.5; past 4 units there is no shake.
        float shakeStrenth = ((GlobalData.Player.VisualCenter.position - transform.position).magnitude / MaxShakeDistance);
        if (shakeStrenth <= 1f)
        {
	        GlobalData.GameCamera.Shake((ShakeStrength * (1 - shakeStrenth)));
        }
    }

    public void OnExplosionTriggered()
    {
        if (ExplosionTriggered != null)
        {
            ExplosionTriggered();
        }
    }

    public void ShowExplosionRadius()
    {

    }

    void OnCollisionEnter(Collision aCollision)
    {
        for (int i = 0; i < Triggerables.Count; i++)
        {
            if (Triggerables[i] == aCollision.gameObject.tag)
            {
                TriggerExplosion();
                // Turning off the collider stops later collisions from triggering again, and
                // return ends the scan after the first matching tag.
                collider.enabled = false;
                return;
            }
        }
    }

    /// <summary>
    /// Red marks the final radius and blue the starting radius in the editor.
    /// </summary>
    protected virtual void OnDrawGizmos()
    {
        if (ExplosionInfo == null)
            return;

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(this.transform.position, ExplosionInfo.EndRadius);
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(this.transform.position, ExplosionInfo.StartRadius);
    }
}
