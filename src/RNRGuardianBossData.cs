using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class just holds the data for the guardian bosses, this way I don't have to update
/// this data in multiple different places and can see it all in the inspector
/// </summary>
public class RNRGuardianBossData : MonoBehaviour
{

    public Transform AttackMarker;

    public List<RNRSpawnInfo> BoxSpawnInfos = new List<RNRSpawnInfo>();

    public GameObject BoxSpawnParticle;
    public AudioClip BoxSpawnSFX;

    public List<RNRSpawnInfo> EnemySpawnInfos = new List<RNRSpawnInfo>();

    public GameObject EnemySpawnParticle;
    public AudioClip EnemySpawnSFX;

    void OnDrawGizmos()
    {
        if (AttackMarker != null)
        {
            // Draws the attack marker as a 20-unit line along its local right axis.
            Gizmos.DrawLine(AttackMarker.position - AttackMarker.right * 10.0f, AttackMarker.position + AttackMarker.right * 10.0f);
        }

        Gizmos.color = Color.blue;
        for (int i = 0; i < BoxSpawnInfos.Count; ++i)
        {
            RNRSpawnInfo info = BoxSpawnInfos[i];

            if (info.Transform != null)
            {
                Gizmos.DrawCube(info.Transform.position, new Vector3(0.2f, 0.1f, 0.2f));
                Gizmos.DrawCube(info.Transform.position, new Vector3(0.1f, 0.2f, 0.2f));
            }
        }

        Gizmos.color = Color.red;
        for (int i = 0; i < EnemySpawnInfos.Count; ++i)
        {
            RNRSpawnInfo info = EnemySpawnInfos[i];

            if (info.Transform != null)
            {
                Gizmos.DrawCube(info.Transform.position, new Vector3(0.2f, 0.1f, 0.2f));
                Gizmos.DrawCube(info.Transform.position, new Vector3(0.1f, 0.2f, 0.2f));
            }
        }
    }
}// end class RNRGuardianBossData
