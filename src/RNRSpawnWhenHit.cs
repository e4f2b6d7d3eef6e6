using UnityEngine;

[RequireComponent(typeof(RNRHealthComponent))]
public class RNRSpawnWhenHit : MonoBehaviour
{
    public Transform ShotOrigin;
    public GameObject PrefabtoSpawn;
    public bool IsInvinsible;

    private RNRHealthComponent Health;

    // Use this for initialization
    void Start()
    {
        Health = GetComponent<RNRHealthComponent>();

        Health.DamageTaken += new EventsDelegatesAndEnums.DamageEvent(SpawnObject);
    }

    /// <summary>
    /// Only Reclaimer damage spawns the prefab; any damage is healed straight back when
    /// IsInvinsible is set.
    /// </summary>
    void SpawnObject(RNRDamageInfo aDamageInfo)
    {
        if (aDamageInfo.DamageType == EventsDelegatesAndEnums.DamageType.Reclaimer)
        {
            GameObject SpawnedObject = (GameObject)Instantiate(PrefabtoSpawn, ShotOrigin.position, ShotOrigin.rotation);
            RNRPlayArea.AddSecondaryObject(SpawnedObject);
        }
        if (IsInvinsible)
        {
            Health.HealDamage(Health.MaxHP);
        }
    }
}
