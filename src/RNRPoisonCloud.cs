/*
 * Damages the first enemy it touches through that enemy's health component, then destroys itself.
 */
using UnityEngine;

public class RNRPoisonCloud : MonoBehaviour {
	public int Damage = 1;
		
	public RNRDamageInfo DamageInfo = new RNRDamageInfo();

	private void OnTriggerEnter(Collider aOther)
	{
		if(aOther.tag == "Enemy")
		{
			aOther.GetComponent<RNRHealthComponent>().TakeDamage(DamageInfo);
			Destroy(gameObject);
		}
	}
}
