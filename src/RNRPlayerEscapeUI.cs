/*
 * Shows two arrows on either side of the player while escape mode is active. Each frame it maps
 * points offset from the player's visual center through the game camera into the UI camera's
 * space. It also swaps the two arrows' scales every ArrowPopInterval so they pulse alternately.
 * BeginEscapeUI and EndEscapeUI toggle the mode; Start calls EndEscapeUI so the arrows begin
 * hidden.
 */
using UnityEngine;

/// <summary>
/// Shows the player escape UI arrows
/// </summary>
public class RNRPlayerEscapeUI : MonoBehaviour
{
    public Transform LeftArrow              = null;
    public Transform RightArrow             = null;
    public Vector3 ArrowOffset              = Vector3.zero;

    public float ArrowPopInterval           = 0.8f;
    public float LargeScale                 = 1.25f;

    private bool _isActive                  = false;
    private float _popTimer                 = 0f;

    public bool IsActive                    { get { return _isActive; } }

    void Start()
    {
        EndEscapeUI();
    }

    /// <summary>
    /// Begins the escape UI.
    /// </summary>
    public void BeginEscapeUI()
    {
        // The left arrow starts large and the right at normal size; the swaps then alternate them.
        LeftArrow.localScale = Vector3.one * LargeScale;
        RightArrow.localScale = Vector3.one;
        LeftArrow.gameObject.SetActive(true);
        RightArrow.gameObject.SetActive(true);
        _isActive = true;
        _popTimer = 0f;
    }

    /// <summary>
    /// Ends the escape UI.
    /// </summary>
    public void EndEscapeUI()
    {
        LeftArrow.gameObject.SetActive(false);
        RightArrow.gameObject.SetActive(false);
        _isActive = false;
    }

    void Update()
    {
        // While inactive, neither the arrow positions nor the pop timer advance.
        if (!_isActive) { return; }

        if (GlobalData.UIManager.Camera != null && GlobalData.GameCamera != null)
        {
            // The left point mirrors ArrowOffset on x only, and its z offset is zero.
            Vector3 leftPos = GlobalData.Player.VisualCenter.position + new Vector3(-ArrowOffset.x, ArrowOffset.y);
            Vector3 rightPos = GlobalData.Player.VisualCenter.position + ArrowOffset;
            // Pushes the arrows deep into the UI camera's range, 90% of its far clip plane beyond
            // the projected depth.
            float eyeOffset = GlobalData.UIManager.Camera.farClipPlane * 0.9f;

            Vector3 viewportPosLeft = GlobalData.GameCamera.Camera.WorldToViewportPoint(leftPos);
            // Both cameras share viewport coordinates, so the same screen spot is found in the UI
            // camera's world; z carries over the depth measured from the game camera.
            viewportPosLeft = GlobalData.UIManager.Camera.ViewportToWorldPoint(viewportPosLeft);
            viewportPosLeft.z += eyeOffset;

            Vector3 viewportPosRight = GlobalData.GameCamera.Camera.WorldToViewportPoint(rightPos);
            viewportPosRight = GlobalData.UIManager.Camera.ViewportToWorldPoint(viewportPosRight);
            viewportPosRight.z += eyeOffset;

            LeftArrow.position = viewportPosLeft;
            RightArrow.position = viewportPosRight;
        }

        if (_popTimer > ArrowPopInterval)
        {
            ToggleArrowScale();
        }
        _popTimer += Time.deltaTime;
    }

    private void ToggleArrowScale()
    {
        Vector3 leftScale = LeftArrow.localScale;
        Vector3 rightScale = RightArrow.localScale;
        LeftArrow.localScale = rightScale;
        RightArrow.localScale = leftScale;
        // Resetting here makes each swap wait a full interval.
        _popTimer = 0f;
    }
}
