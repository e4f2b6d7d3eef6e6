using UnityEngine;

public class RNRCrystalMechBossData : MonoBehaviour
{

    public Transform FlightOrigin;
    public RNRCrystalMechArenaSection ArenaLeft;
    public RNRCrystalMechArenaSection ArenaMid;
    public RNRCrystalMechArenaSection ArenaRight;

    public Transform ZoneSplitter;
    public Transform StrafeOrigin;
    public float StrafeDistance;

    public float MinBossOffset = 1.0f;
    public float MaxBossOffset = 6.0f;

    public float MinPlayerDistance = 10.0f;
    public float MaxPlayerDistance = 18.0f;

    /// <summary>
    /// The offset from the direct down vector to the point where the mech will break off
    /// the flight path to fly towards the left/right sections
    /// </summary>
    public float ZoneOffsetAngle = 45.0f;

    /// <summary>
    /// The player is in a side section when the angle from straight down, measured at ZoneSplitter,
    /// exceeds half of ZoneOffsetAngle; with the default 45 that means more than 22.5 degrees, and
    /// the x position picks left or right.
    /// </summary>
    public RNRCrystalMechArenaSection GetPlayerArena()
    {
        Vector3 playerPos = GlobalData.Player.VisualCenter.position;

        float angle = RNRHelper.AngleDifferenceBetweenXYVectors(Vector3.down, playerPos - ZoneSplitter.position);

        if (angle > ZoneOffsetAngle / 2.0f)
        {
            if (playerPos.x > ZoneSplitter.position.x)
            {
                return ArenaRight;
            }
            else
            {
                return ArenaLeft;
            }
        }
        //Determine whether or not the player is in the left section or right section, or if they are in the middle
        //This can be critera-ed on the x value of the fight origin and the angle between the straight down vector

        return ArenaMid;
    }//GetPlayerArena

    public RNRCrystalMechArenaSection GetUnoccupiedSection()
    {
        return GetUnoccupiedSection(GetPlayerArena());
    }

    /// <summary>
    /// Picks one of the two sections other than the given one at random, with even odds. Any value
    /// that is not the left or mid section counts as the right one.
    /// </summary>
    public RNRCrystalMechArenaSection GetUnoccupiedSection(RNRCrystalMechArenaSection aPlayerSection)
    {
        if (aPlayerSection == ArenaLeft)
        {
            return Random.value > 0.5f ? ArenaMid : ArenaRight;
        }
        else if (aPlayerSection == ArenaMid)
        {
            return Random.value > 0.5f ? ArenaLeft : ArenaRight;
        }
        else
        {
            return Random.value > 0.5f ? ArenaLeft : ArenaMid;
        }
    }

    /// <summary>
    /// Places the boss on the line from FlightOrigin toward the player, farther out the farther
    /// away the player is.
    /// </summary>
    public Vector3 GetPlayerRelativePosition()
    {
        Vector3 playerPos = GlobalData.Player.VisualCenter.position;

        // Distance is mapped to 0..1 over the player range. With defaults, a player 14 units away
        // gives (14 - 10) / 8 = 0.5, so the boss sits 1 + 5 * 0.5 = 3.5 units out; anything under
        // 10 or over 18 clamps to 1 or 6.
        float distance = (Vector2.Distance(playerPos, FlightOrigin.position) - MinPlayerDistance) / (MaxPlayerDistance - MinPlayerDistance);

        distance = Mathf.Clamp01(distance);

        return  FlightOrigin.position + (playerPos - FlightOrigin.position).normalized * (MinBossOffset + (MaxBossOffset - MinBossOffset) * distance);
    }//GetPlayerRelativePosition

    void OnDrawGizmos()
    {
        if (ZoneSplitter != null)
        {
            // Draws the two edges of the mid zone, ZoneOffsetAngle wide and centred on straight
            // down, out to 15 units.
            float angle = UnityHelper.Vector2ToAngle(Vector3.down);

            Vector3 pointA = UnityHelper.AngleToXYVector(angle - ZoneOffsetAngle / 2);
            Vector3 pointB = UnityHelper.AngleToXYVector(angle + ZoneOffsetAngle / 2);

            Gizmos.DrawLine(ZoneSplitter.position, ZoneSplitter.position + pointA.normalized * 15.0f);
            Gizmos.DrawLine(ZoneSplitter.position, ZoneSplitter.position + pointB.normalized * 15.0f);

            Gizmos.color = UnityEngine.Color.yellow;
            Gizmos.DrawCube(ZoneSplitter.position + pointA.normalized * 15.0f, Vector3.one * 0.5f);
            Gizmos.DrawCube(ZoneSplitter.position + pointB.normalized * 15.0f, Vector3.one * 0.5f);
        }

        if (StrafeOrigin != null)
        {
            Gizmos.color = Color.green;

            Gizmos.DrawLine(StrafeOrigin.position + Vector3.left * (StrafeDistance / 2.0f), StrafeOrigin.position + Vector3.right * (StrafeDistance / 2.0f));
        }
    }

} // RNRCrystalMechBossData
