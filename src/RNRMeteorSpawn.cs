/*
 * While IsSpawning, creates a copy of MeteorGameObject every SpawnTimer seconds at a random offset
 * of up to MaxSpawnDistance in x and y around the Player transform. The meteor takes the player's
 * z and the prefab's rotation.
 */
using UnityEngine;

public class RNRMeteorSpawn : MonoBehaviour
{
    public Transform MeteorGameObject;
    public Transform Player;

    public float SpawnTimer = 1.0f;

    public bool IsSpawning;

    public float MaxSpawnDistance = 5;

    float CurrentTime;

    // Use this for initialization
    void Start()
    {
        // The countdown starts full, so the first meteor appears one interval after spawning
        // begins.
        CurrentTime = SpawnTimer;
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown is frozen while the player is missing, on a ladder or interacting.
        if (!IsSpawning || GlobalData.Player == null || GlobalData.Player.IsInLadder || GlobalData.Player.IsInteracting)
        {
            return;
        }

        if (CurrentTime <= 0)
        {
            CurrentTime = SpawnTimer;

            Instantiate(MeteorGameObject, new Vector3(Player.position.x + Random.Range(-MaxSpawnDistance, MaxSpawnDistance), Player.position.y + Random.Range(-MaxSpawnDistance, MaxSpawnDistance), Player.transform.position.z), MeteorGameObject.rotation);
        }
        CurrentTime -= Time.deltaTime;
    }

    [RNRMessengableAttribute]
    public void StartMeteorSpawn()
    {
        IsSpawning = true;
    }

    [RNRMessengableAttribute]
    public void StopMeteorSpawn()
    {
        IsSpawning = false;
    }
}
