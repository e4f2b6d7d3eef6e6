using UnityEngine;

/// <summary>
/// A spot a phoenix rises from and swoops between. A perch holds at most one phoenix.
/// </summary>
public class RNRPhoenixPerch : MonoBehaviour
{
    public Transform PerchPoint;

    private RNRPhoenix _phoenix;

    private void Awake()
    {
        if (PerchPoint == null)
        {
            PerchPoint = transform;
        }
    }

    public bool IsFreeFor(RNRPhoenix aPhoenix)
    {
        return _phoenix == null || _phoenix == aPhoenix;
    }

    /// <summary>
    /// Makes this the phoenix's perch and frees the one it had.
    /// </summary>
    public void SetToPerch(RNRPhoenix aPhoenix)
    {
        if (aPhoenix.Perch != null && aPhoenix.Perch._phoenix == aPhoenix)
        {
            aPhoenix.Perch._phoenix = null;
        }

        _phoenix = aPhoenix;
        aPhoenix.Perch = this;
    }
}
