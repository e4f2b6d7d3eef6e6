using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small math and lookup helpers; Vector2ToAngle and GetComponentUpward also serve as extension
/// methods. Angles are degrees counter-clockwise from +X in the XY plane.
/// </summary>
public static class UnityHelper
{
    public static Vector3 AngleToXYVector(float aAngle)
    {
        float radians = aAngle * Mathf.Deg2Rad;
        return new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0.0f);
    }

    /// <summary>
    /// Returns 0 up to (not including) 360: right 0, up 90, left 180, down 270.
    /// </summary>
    public static float Vector2ToAngle(this Vector2 aVector)
    {
        float angle = Mathf.Atan2(aVector.y, aVector.x) * Mathf.Rad2Deg;
        if (angle < 0.0f)
        { angle += 360.0f; }

        return angle;
    }

    /// <summary>
    /// The angle of the vector's XY part; Z is ignored.
    /// </summary>
    public static float Vector2ToAngle(this Vector3 aVector)
    {
        return Vector2ToAngle((Vector2)aVector);
    }

    /// <summary>
    /// Quadratic Bezier through aControl, at aTime from 0 (aStart) to 1 (aEnd).
    /// </summary>
    public static Vector3 Bezier2(Vector3 aStart, Vector3 aControl, Vector3 aEnd, float aTime)
    {
        float inverse = 1.0f - aTime;
        return inverse * inverse * aStart + 2.0f * inverse * aTime * aControl + aTime * aTime * aEnd;
    }

    /// <summary>
    /// Cubic Bezier; the tangents are the two inner control points, in world space.
    /// </summary>
    public static Vector3 Bezier3(Vector3 aStart, Vector3 aEnd, Vector3 aStartTangent, Vector3 aEndTangent, float aTime)
    {
        float inverse = 1.0f - aTime;
        return inverse * inverse * inverse * aStart
            + 3.0f * inverse * inverse * aTime * aStartTangent
            + 3.0f * inverse * aTime * aTime * aEndTangent
            + aTime * aTime * aTime * aEnd;
    }

    /// <summary>
    /// A curve that stays at 1 from time 0 to 1.
    /// </summary>
    public static AnimationCurve GenerateFlatCurve()
    {
        return new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(1.0f, 1.0f));
    }

    /// <summary>
    /// The nearest of the objects to aPosition, or null. With aIsXYOnly, Z is ignored. When tags
    /// are given, only objects with one of them count.
    /// </summary>
    public static T GetClosestObject<T>(Vector3 aPosition, T[] aObjects, bool aIsXYOnly = false, params string[] aTags) where T : Component
    {
        T closest = null;
        float closestDistance = float.PositiveInfinity;

        for (int i = 0; i < aObjects.Length; i++)
        {
            T candidate = aObjects[i];
            if (candidate == null)
            { continue; }

            if (aTags.Length > 0 && System.Array.IndexOf(aTags, candidate.tag) < 0)
            { continue; }

            Vector3 offset = candidate.transform.position - aPosition;
            if (aIsXYOnly)
            { offset.z = 0.0f; }

            float distance = offset.magnitude;
            if (distance < closestDistance)
            {
                closest = candidate;
                closestDistance = distance;
            }
        }

        return closest;
    }

    /// <summary>
    /// The nearest loaded object of type T, measured in the XY plane; null when there is none.
    /// </summary>
    public static T GetClosestObjectVector2<T>(Vector3 aPosition) where T : Component
    {
        return GetClosestObject(aPosition, Object.FindObjectsOfType<T>(), true);
    }

    /// <summary>
    /// The first T on aTransform or one of its parents, or null.
    /// </summary>
    public static T GetComponentUpward<T>(this Transform aTransform) where T : Component
    {
        Transform current = aTransform;
        while (current != null)
        {
            T component = current.GetComponent<T>();
            if (component != null)
            { return component; }

            current = current.parent;
        }

        return null;
    }

    /// <summary>
    /// Groups thousands with commas, e.g. 12345 gives "12,345". Zero gives an empty string, which
    /// callers replace with "0".
    /// </summary>
    public static string GetNumberFormattedString(int aNumber)
    {
        return aNumber.ToString("#,#", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns a new list with the same items in random order.
    /// </summary>
    public static List<T> ShuffleList<T>(List<T> aList)
    {
        List<T> shuffled = new List<T>(aList);
        for (int i = shuffled.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T swap = shuffled[i];
            shuffled[i] = shuffled[j];
            shuffled[j] = swap;
        }

        return shuffled;
    }
}
