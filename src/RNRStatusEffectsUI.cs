/*
 * Keeps a vertical list of status-effect icons under ListParent, one per distinct icon name.
 * AddStatusIcon spawns an icon from IconPrefab, names the object after the sprite and appends it.
 * RemoveStatusIcon destroys the matching object. Update drops destroyed entries and eases each
 * remaining icon toward the slot for its list index, so icons below a removed one slide up.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controls the status effect icon UI - should be parallel to the RNRStatusEffect list
/// </summary>
public class RNRStatusEffectsUI : MonoBehaviour
{
    public GameObject IconPrefab                    = null;
    public Transform ListParent                     = null;
    public float ItemOffset                         = 10f;
    public float MoveSpeed                          = 2.5f;
    public string RemoveSquashStretch               = string.Empty;
    public float RemoveDelay                        = 0.5f;

    private List<Transform> _statusIcons            = new List<Transform>();
    private List<string> _removingIcons             = new List<string>();

    void Update()
    {
        // Iterating from the end lets entries be removed mid-loop; destroyed Unity objects compare
        // equal to null, which is how removed icons are found.
        for (int i = _statusIcons.Count - 1; i >= 0; --i)
        {
            Transform icon = _statusIcons[i];

            if (icon == null)
            {
                _statusIcons.Remove(icon);
                continue;
            }

            // Slot i sits i × ItemOffset below ListParent; with 10, the third icon heads for 20
            // units down.
            icon.position = Vector3.Lerp(icon.position, ListParent.position + (Vector3.down * (float)i * ItemOffset), Time.deltaTime * MoveSpeed);
        }
    }

    /// <summary>
    /// Icon to add to the UI
    /// </summary>
    /// <param name="aIcon">A icon.</param>
    public void AddStatusIcon(string aIcon)
    {
        for (int i = 0; i < _statusIcons.Count; ++i)
        {
            // The object name is the key, so adding an icon already shown does nothing.
            if (_statusIcons[i] != null && _statusIcons[i].name == aIcon)
            {
                return;
            }
        }

        GameObject iconObject = (GameObject)Instantiate(IconPrefab, ListParent.position + (Vector3.down * (float)_statusIcons.Count * ItemOffset), Quaternion.identity);
        iconObject.name = aIcon;
        iconObject.transform.parent = ListParent;
        // The prefab must carry an RNRSquashStretchAnimator whose SquashStretchParent holds the
        // exSprite to draw.
        exSprite icon = iconObject.GetComponent<RNRSquashStretchAnimator>().SquashStretchParent.GetComponent<exSprite>();
        icon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName(aIcon));
        icon.Commit();
        icon.renderCamera = GlobalData.UIManager.Camera;
        _statusIcons.Add(iconObject.transform);
    }

    /// <summary>
    /// Removes the status icon.
    /// </summary>
    /// <param name="aIcon">A icon.</param>
    public void RemoveStatusIcon(string aIcon)
    {
        for (int i = 0; i < _statusIcons.Count; ++i)
        {
            Transform icon = _statusIcons[i];

            if (icon != null && icon.name == aIcon)
            {
                // Only the first match is destroyed; its list entry is dropped by a later Update.
                Destroy(icon.gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// Clears the status icons.
    /// </summary>
    public void ClearStatusIcons()
    {
        for (int i = _statusIcons.Count - 1; i >= 0; --i)
        {
            Transform icon = _statusIcons[i];

            if (icon != null)
            {
                Destroy(icon.gameObject);
            }
        }

        // Clears the list immediately rather than waiting for Update.
        _statusIcons.Clear();
    }
}
