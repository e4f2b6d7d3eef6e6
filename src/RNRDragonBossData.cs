/*
 * Scene anchor transforms for the dragon boss's flight, slam, tower landings and lightning.
 */
using UnityEngine;

public class RNRDragonBossData : MonoBehaviour
{
    public Transform FlightTop;
    public Transform SlamTop;

    public Transform WestTowerLand;
    public Transform EastTowerLand;

    public Transform[] LightningSpawnPoints = new Transform[0];
}
