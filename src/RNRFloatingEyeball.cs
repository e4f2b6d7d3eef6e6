/*
 * Holds four bullet prefab references and runs no logic of its own.
 */
using UnityEngine;

public class RNRFloatingEyeball : MonoBehaviour {
	
	public GameObject FireProjectile;
	public GameObject ShadowBullet;
	public GameObject IceBullet;
	public GameObject ElectricBullet;
	
	private void Start () {
		
	}
}
