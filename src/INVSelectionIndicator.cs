/*
 * Eases this indicator toward a chosen menu item each frame, parenting it to that item and holding
 * it ForwardOffset units lower on z.
 */
using UnityEngine;

public class INVSelectionIndicator : MonoBehaviour 
{
    Transform _desiredLocation;
    public int ForwardOffset = 5;
    public float MoveSpeed = 30;

    public void SetPosition(Transform aMenuItem)
    {
        _desiredLocation = aMenuItem;
        transform.parent = aMenuItem;
    }

    public void SetScale(float aScale)
    {
        transform.localScale = new Vector3(aScale, aScale, 1);
    }

	// Update is called once per frame
	void Update () 
    {
        if (_desiredLocation != null)
        {
            // With MoveSpeed 30 and a 0.02 s frame, the factor is 0.6, closing 60% of the
            // remaining gap.
            transform.position = Vector3.Lerp(transform.position, 
                new Vector3(_desiredLocation.position.x, 
                    _desiredLocation.position.y, 
                    _desiredLocation.position.z - ForwardOffset),
                    GameTimer.DeltaTimeUnscaled * MoveSpeed);
        }
	}
}
