using UnityEngine;

/// <summary>
/// Rectangle around Center that the camera is limited to, with each side switchable on or off.
/// </summary>
public class RNRCameraBounds : MonoBehaviour
{
    public Transform Center;
    public bool IsNorthBoundary = true;
    public bool IsEastBoundary = true;
    public bool IsSouthBoundary = true;
    public bool IsWestBoundary = true;

    public float NorthBoundary = 2.0f;    // amount the bounds are from the center in the north bound
    public float EastBoundary = 2.0f;   // amount the bounds are from the center in the east bound
    public float SouthBoundary = 2.0f;  // amount the bounds are from the center in the south bound
    public float WestBoundary = 2.0f;   // amount the bounds are from the center in the west bound

    /// <summary>
    /// Center falls back to this transform so the bound properties never see a null Center after
    /// Awake.
    /// </summary>
    void Awake()
    {
        if (Center == null) // if no center was set, default to the transform position
        {
            Center = this.transform;
        }
    }

    public float YMax
    {
        get { return Center.position.y + NorthBoundary; }
    }

    public float YMin
    {
        get { return Center.position.y - SouthBoundary; }
    }

    public float XMax
    {
        get { return Center.position.x + EastBoundary; }
    }

    public float XMin
    {
        get { return Center.position.x - WestBoundary; }
    }

    /// <summary>
    /// Height and Width use all four distances even when some sides are switched off.
    /// </summary>
    public float Height
    {
        get { return YMax - YMin; }
    }

    public float Width
    {
        get { return XMax - XMin; }
    }

    void OnDrawGizmos()
    {
        // Gizmos can run in the editor before Awake has filled in Center, hence the fallback here.
        Vector3 center = ( Center == null ) ? this.transform.position : Center.position;

        Vector3 northWest   = center + new Vector3( -WestBoundary,   NorthBoundary );
        Vector3 northEast   = center + new Vector3(  EastBoundary,   NorthBoundary );
        Vector3 southWest   = center + new Vector3( -WestBoundary,  -SouthBoundary );
        Vector3 southEast   = center + new Vector3(  EastBoundary,  -SouthBoundary );

        // Only enabled sides are drawn, showing the designer which edges limit the camera.
        if ( IsNorthBoundary )
        {
            Gizmos.DrawLine( northWest, northEast );
        }

        if ( IsEastBoundary )
        {
            Gizmos.DrawLine( northEast, southEast );
        }

        if ( IsSouthBoundary )
        {
            Gizmos.DrawLine( southEast, southWest );
        }

        if ( IsWestBoundary )
        {
            Gizmos.DrawLine( southWest, northWest );
        }
    } // OnDrawGizmos()

} // class RNRCameraBounds
