using UnityEngine;

/// <summary>
/// Screen-space GUI helpers.
/// </summary>
public static class RNRGUIManager
{
    /// <summary>
    /// Share of the screen kept clear on each side for television overscan (the usual 5% title-safe
    /// margin).
    /// </summary>
    private const float SafeZoneMargin = 0.05f;

    /// <summary>
    /// The title-safe area in GUI pixels: the screen less SafeZoneMargin on every side.
    /// </summary>
    public static Rect GetSafeZoneRect()
    {
        float marginX = Screen.width * SafeZoneMargin;
        float marginY = Screen.height * SafeZoneMargin;
        return new Rect(marginX, marginY, Screen.width - marginX * 2.0f, Screen.height - marginY * 2.0f);
    }
}
