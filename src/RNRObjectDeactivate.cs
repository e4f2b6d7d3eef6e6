/*
 * Turns off this object's direct children, or turns on this object together with every descendant.
 */
using UnityEngine;

public class RNRObjectDeactivate : MonoBehaviour
{
    [RNRMessengableAttribute]
    public void DeactivateObjects()
    {
        for (int c = 0; c < transform.childCount; c++)
        {
            transform.GetChild(c).gameObject.SetActive(false);
        }
    }

    [RNRMessengableAttribute]
    public void ActivateObjects()
    {
        // The true argument includes inactive objects. The result contains this transform itself,
        // so this object is activated too.
        Transform[] ts = GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < ts.Length; i++)
        {
            ts[i].gameObject.SetActive(true);
        }
    }
}
