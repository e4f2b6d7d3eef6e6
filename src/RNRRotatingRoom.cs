/*
 * Moves a room as one unit together with its share of the AStarLite path network. Start collects
 * the nodes that lie strictly inside PathNodeBounds. MoveToPosition moves the room, shifts those
 * nodes by the same amount, and tells child patrols to refresh their targets. The door methods
 * close all four sides, or open one side only when a connecting door is supplied.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRRotatingRoom : MonoBehaviour
{
    public RNRCameraBounds PathNodeBounds = null;
    public RNRDoor NorthDoor = null;
    public RNRDoor EastDoor = null;
    public RNRDoor SouthDoor = null;
    public RNRDoor WestDoor = null;
    public int PositionIndex = 0;

    /// <summary>
    /// Filled once in Start. Nodes are not re-checked against the bounds after the room moves.
    /// </summary>
    private List<PathNodeLite> _containedNodes = new List<PathNodeLite>();

    private void Start()
    {
        for (int i = 0; i < AStarLite.Instance.PathNodeNetwork.Length; i++)
        {
            PathNodeLite node = AStarLite.Instance.PathNodeNetwork[i];
            // Strict comparisons, so a node lying exactly on a bound edge is not included.
            if (node.Position.x > PathNodeBounds.XMin
                && node.Position.x < PathNodeBounds.XMax
                && node.Position.y > PathNodeBounds.YMin
                && node.Position.y < PathNodeBounds.YMax)
            {
                _containedNodes.Add(node);
            }
        }
    }

    public void MoveToPosition(Vector3 aPosition)
    {
        Vector3 oldPosition = transform.position;
        transform.position = aPosition;

        Vector3 positionDelta = aPosition - oldPosition;

        for (int i = 0; i < _containedNodes.Count; i++)
        {
            PathNodeLite node = _containedNodes[i];
            // Displacement is node position minus old room position, so the node keeps its
            // offset from the room's new centre, i.e. it is translated by positionDelta.
            Vector3 oldNodeDisplacement = node.Position - oldPosition;
            // Example: a room moving from (0,0,0) to (10,0,0) with a node at (2,3,0) gives a
            // displacement of (2,3,0) and a new node position of (12,3,0).
            Vector3 newPosition = aPosition + oldNodeDisplacement;

            node.Position =  newPosition;
        }

        // Runs after the nodes have moved, so the patrols recompute targets against the new node
        // positions.
        RNRPatrolBehavior[] patrols = GetComponentsInChildren<RNRPatrolBehavior>();
        for (int i = 0; i < patrols.Length; i++)
        {
            RNRPatrolBehavior patrol = patrols[i];
            if (patrol != null)
                patrol.UpdateMoveTargetPosition();
        }
    }

    public void CloseAllDoors()
    {
        if (NorthDoor != null)
            NorthDoor.Close();
        if (EastDoor != null)
            EastDoor.Close();
        if (SouthDoor != null)
            SouthDoor.Close();
        if (WestDoor != null)
            WestDoor.Close();
    }

    /// <summary>
    /// The connector is only checked for null and is not opened here. The same holds for the other
    /// three Open methods.
    /// </summary>
    public void OpenNorthDoor(RNRDoor aSouthConnector)
    {
        if (aSouthConnector != null && NorthDoor != null)
            NorthDoor.Open();
    }

    public void OpenEastDoor(RNRDoor aWestConnector)
    {
        if (aWestConnector != null && EastDoor != null)
            EastDoor.Open();
    }

    public void OpenSouthDoor(RNRDoor aNorthConnector)
    {
        if (aNorthConnector != null && SouthDoor != null)
            SouthDoor.Open();
    }

    public void OpenWestDoor(RNRDoor aEastConnector)
    {
        if (aEastConnector != null && WestDoor != null)
            WestDoor.Open();
    }
}
