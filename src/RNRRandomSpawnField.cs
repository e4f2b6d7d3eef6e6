/*
 * Every SpawnRateInSeconds, clones a randomly chosen entry of SpawnedObjects at a random point
 * inside a Width by Height rectangle centred on this object. It also registers the clone with the
 * play area.
 */
using System;
using UnityEngine;

public class RNRRandomSpawnField : MonoBehaviour
{
    public float Width = 1f;
    public float Height = 1f;
    public Transform[] SpawnedObjects;
    public float SpawnRateInSeconds;
    /// <summary>
    /// Starting at 0.1 makes the first spawn come about a tenth of a second after updating begins.
    /// </summary>
    private float spawntime = 0.1f;
    private Vector3 SpawnPosition;
    private int rndspawn;

    // Update is called once per frame
    private void Update()
    {
        spawntime -= Time.deltaTime;
        if (spawntime <= 0)
        {
            SpawnPosition = new Vector3(transform.position.x + UnityEngine.Random.Range(Width * -1 / 2, Width / 2), transform.position.y + UnityEngine.Random.Range(Height * -1 / 2, Height / 2), transform.position.z);
            // The int overload excludes the upper bound, so indices run from 0 to Length-1.
            // Likewise, a Width of 4 gives x offsets between -2 and 2.
            rndspawn = UnityEngine.Random.Range(0, SpawnedObjects.Length);

            Transform SpawnedObj = (Transform)Instantiate(SpawnedObjects[rndspawn], SpawnPosition, SpawnedObjects[rndspawn].rotation);

            RNRPlayArea.AddSecondaryObject(SpawnedObj.gameObject);
            spawntime = SpawnRateInSeconds;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position, new Vector3(Width, Height, 0.1f));
    }
}
