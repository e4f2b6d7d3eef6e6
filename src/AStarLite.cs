using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's waypoint network and an A* search over it. Links follow each node's Connected
/// indices; a link is blocked when a sphere of the searcher's radius cast along it hits the mask.
/// </summary>
public class AStarLite : MonoBehaviour
{
    private static AStarLite _instance = null;

    public PathNodeLite[] PathNodeNetwork = new PathNodeLite[0];

    public static AStarLite Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        { _instance = null; }
    }

    /// <summary>
    /// The nearest node to aPosition, or null for an empty network. With aIsCheckLOS, only nodes
    /// with nothing on the line from aPosition count.
    /// </summary>
    public PathNodeLite GetClosestNode(Vector3 aPosition, bool aIsCheckLOS = false)
    {
        PathNodeLite closestNode = null;
        float closestDistance = float.PositiveInfinity;

        for (int i = 0; i < PathNodeNetwork.Length; i++)
        {
            PathNodeLite node = PathNodeNetwork[i];
            float distance = Vector3.Distance(aPosition, node.Position);
            if (distance < closestDistance && (!aIsCheckLOS || !Physics.Linecast(aPosition, node.Position)))
            {
                closestNode = node;
                closestDistance = distance;
            }
        }

        return closestNode;
    }

    /// <summary>
    /// The shortest path by distance from aStart to aEnd, both included, or null when either is
    /// null or no path exists. aIsDrawPath (an editor debug view) is false at every caller; nothing
    /// is drawn.
    /// </summary>
    public List<PathNodeLite> FindPath(PathNodeLite aStart, PathNodeLite aEnd, float aRadius, LayerMask aMask, bool aIsDrawPath)
    {
        if (aStart == null || aEnd == null)
        { return null; }

        Dictionary<int, PathNodeLite> nodesByIndex = new Dictionary<int, PathNodeLite>();
        for (int i = 0; i < PathNodeNetwork.Length; i++)
        {
            PathNodeLite node = PathNodeNetwork[i];
            node.Reset();
            nodesByIndex[node.Index] = node;
        }

        List<PathNodeLite> openNodes = new List<PathNodeLite>();
        aStart.HScore = Vector3.Distance(aStart.Position, aEnd.Position);
        aStart.FScore = aStart.HScore;
        openNodes.Add(aStart);

        while (openNodes.Count > 0)
        {
            PathNodeLite current = openNodes[0];
            for (int i = 1; i < openNodes.Count; i++)
            {
                if (openNodes[i].FScore < current.FScore)
                { current = openNodes[i]; }
            }

            if (current == aEnd)
            { return BuildPath(aEnd); }

            openNodes.Remove(current);
            current.Closed = true;

            for (int i = 0; i < current.Connected.Count; i++)
            {
                PathNodeLite neighbour;
                if (!nodesByIndex.TryGetValue(current.Connected[i], out neighbour) || neighbour.Closed)
                { continue; }

                if (IsLinkBlocked(current, neighbour, aRadius, aMask))
                { continue; }

                float gScore = current.GScore + Vector3.Distance(current.Position, neighbour.Position);
                bool isOpen = openNodes.Contains(neighbour);
                if (isOpen && gScore >= neighbour.GScore)
                { continue; }

                neighbour.Parent = current;
                neighbour.GScore = gScore;
                neighbour.HScore = Vector3.Distance(neighbour.Position, aEnd.Position);
                neighbour.FScore = gScore + neighbour.HScore;
                if (!isOpen)
                { openNodes.Add(neighbour); }
            }
        }

        return null;
    }

    private bool IsLinkBlocked(PathNodeLite aFrom, PathNodeLite aTo, float aRadius, LayerMask aMask)
    {
        Vector3 direction = aTo.Position - aFrom.Position;
        RaycastHit hit;
        return Physics.SphereCast(aFrom.Position, aRadius, direction, out hit, direction.magnitude, aMask.value);
    }

    private List<PathNodeLite> BuildPath(PathNodeLite aEnd)
    {
        List<PathNodeLite> path = new List<PathNodeLite>();
        for (PathNodeLite node = aEnd; node != null; node = node.Parent)
        { path.Insert(0, node); }

        return path;
    }
}
