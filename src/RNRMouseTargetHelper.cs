/*
 * Moves this object to the mouse's world position each frame and keeps a list of actors whose
 * colliders its trigger overlaps. The list is sorted so MouseActor is the actor closest to the
 * cursor. Instance is assigned in Awake and read by the static comparer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RNRMouseTargetHelper : MonoBehaviour
{
    /// <summary>
    /// Set to the last instance to run Awake; the comparer reads its position.
    /// </summary>
    public static RNRMouseTargetHelper Instance = null;

    public Camera GameCamera;

    private List<RNRActor> _mouseOverActors = new List<RNRActor>();

    public RNRActor MouseActor
    {
        get
        {
            if (this._mouseOverActors.Count > 0)
            {
                return this._mouseOverActors[0];
            }
            return null;
        }
    }

    private void Awake()
    {
        RNRMouseTargetHelper.Instance = this;
    }

    private void Update()
    {
        Vector3 mousePoint = this.GameCamera.ScreenToWorldPoint(Input.mousePosition);
        // z comes from the player's visual center, so trigger overlaps happen at the player's
        // depth.
        base.transform.position = new Vector3(mousePoint.x, mousePoint.y, GlobalData.Player.VisualCenter.position.z);
        if (this._mouseOverActors.Count > 1)
        {
            this._mouseOverActors.Sort(new Comparison<RNRActor>(RNRMouseTargetHelper.CompareByDistanceToPlayer));
        }
    }

    /// <summary>
    /// Despite its name, this measures distance to the helper itself, which sits at the cursor; z
    /// is ignored.
    /// </summary>
    private static int CompareByDistanceToPlayer(RNRActor x, RNRActor y)
    {
        float xDistance = Vector2.Distance(x.VisualCenter.position, RNRMouseTargetHelper.Instance.transform.position);
        float yDistance = Vector2.Distance(y.VisualCenter.position, RNRMouseTargetHelper.Instance.transform.position);
        return xDistance.CompareTo(yDistance);
    }

    private void OnTriggerEnter(Collider aCollider)
    {
        // Adds the collider's RNRActor, if it has one. Exit removes one matching entry.
        RNRActor actor = aCollider.GetComponent<RNRActor>();
        if (actor != null)
        {
            this._mouseOverActors.Add(actor);
        }
    }

    private void OnTriggerExit(Collider aCollider)
    {
        this._mouseOverActors.Remove(aCollider.GetComponent<RNRActor>());
    }
}
