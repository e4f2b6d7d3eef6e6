/*
 * Marks an arena section in the editor, with a green sphere at its own position and a red cross at
 * each assigned hail bomb point; empty slots are skipped.
 */
using UnityEngine;

public class RNRCrystalMechArenaSection : MonoBehaviour
{

    public Transform BouncingBettyOrigin;

    public Transform[] HailBombPoints = new Transform[0];

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        Gizmos.DrawSphere(transform.position, 0.2f);

        Gizmos.color = Color.red;

        for (int i = 0; i < HailBombPoints.Length; ++i)
        {
            Transform t = HailBombPoints[i];

            if (t == null)
            {
                continue;
            }

            Gizmos.DrawCube(t.position, new Vector3(0.2f, 0.05f, 0.25f));
            Gizmos.DrawCube(t.position, new Vector3(0.05f, 0.2f, 0.25f));
        }
    }

} // class RNRCrystalMechArenaSection
