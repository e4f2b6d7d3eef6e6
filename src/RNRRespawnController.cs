/*
 * Keeps at most one Prefab instance alive while respawning is on. Update spawns it, along with a
 * particle, once Timer exceeds Delay and no instance exists. The instance's Killed event then
 * clears the reference so the timer counts again. EndRespawn stops the cycle and kills any live
 * instance.
 */
using UnityEngine;

public class RNRRespawnController : MonoBehaviour
{
    public GameObject Prefab;
    public Transform Spawnpoint;
    public float Delay;
    public GameObject SpawnParticle;
    public float SpawnParticleOffset;

    private RNRHealthComponent SpawnedHealth;
    /// <summary>
    /// Negative until the first BeginRespawn, which uses the sign to detect that first call.
    /// </summary>
    private float Timer = -5.0f;
    private bool IsRespawning = false;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // While an instance is alive the timer is frozen, so Delay counts from the kill once
        // RespawnObject has nulled SpawnedHealth.
        if (!IsRespawning || SpawnedHealth != null)
        {
            return;
        }
        if (Timer > Delay)
        {
            var spawnedObject = (GameObject)Instantiate(Prefab, Spawnpoint.position, Quaternion.identity);
            Instantiate(SpawnParticle, Spawnpoint.position + Vector3.back * SpawnParticleOffset, Quaternion.identity);
            SpawnedHealth = spawnedObject.GetComponent<RNRHealthComponent>();
            SpawnedHealth.Killed += RespawnObject;

            RNRPlayArea.AddSecondaryObject(spawnedObject);
            Timer = 0.0f;
        }
        else
        {
            Timer += Time.deltaTime;
        }
    }

    [RNRMessengable]
    public void BeginRespawn()
    {
        // Only the first call skips the wait: with Delay 3, Timer becomes 6, and the next Update
        // spawns at once. Later calls keep the current timer.
        if (Timer < 0.0f)
        {
            Timer = Delay * 2.0f;
        }
        IsRespawning = true;
    }

    [RNRMessengable]
    public void EndRespawn()
    {
        IsRespawning = false;

        if (SpawnedHealth != null)
        {
            SpawnedHealth.KillObject();
        }
    }

    public void RespawnObject()
    {
        RNRPlayArea.RemoveSecondaryObject(SpawnedHealth.gameObject);
        SpawnedHealth.Killed -= RespawnObject;
        SpawnedHealth = null;
    }
}
