/*
 * Spawns the Vortex prefab at this object's position, unrotated, each time the linked explosive
 * raises ExplosionTriggered.
 */
using UnityEngine;

public class RNRVortexBomb : MonoBehaviour {

    public RNRExplosive Explosive;

    public GameObject Vortex;


	// Use this for initialization
	void Start () 
    {
        Explosive.ExplosionTriggered += SpawnVortex;
	}

    private void SpawnVortex()
    {
        GameObject.Instantiate(Vortex, this.transform.position, Quaternion.identity);
    }
}
