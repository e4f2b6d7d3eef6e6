/*
 * Fires lasers at the player every FireInterval seconds, alternating between the eyes, and never
 * reports completion. Start turns off collision between the Ruin's and the handler's colliders.
 */
using UnityEngine;

public class RNRThroneAttackBehavior : RNRPatternBehavior
{
    public GameObject Ruin;
    public GameObject LaserPrefab;
    public Transform LeftEye;
    public Transform RightEye;
    
    public float FireInterval = 2.0f;
    
    private float _timer = 0;
    private bool _isLeftEye;

    protected override void Start()
    {
        base.Start();
        _timer = 0;
        
        Physics.IgnoreCollision(Ruin.collider, Handler.collider);
    }

    public override bool Perform()
    {
        // FireLaser resets the timer, so the interval counts from the last shot. _isLeftEye starts
        // false, so the first laser comes from the right eye.
        if (_timer > FireInterval)
        {
            FireLaser();
        }

        _timer += Time.deltaTime;
        return false;
    }

    private void FireLaser()
    {
        Vector3 eyePos = _isLeftEye ? LeftEye.position : RightEye.position;
        Vector3 playerPos = GlobalData.Player.VisualCenter.position;
        Vector3 laserAngle = playerPos - eyePos;
        GameObject go = (GameObject)Instantiate(LaserPrefab, eyePos, RNRHelper.GetZRotation(laserAngle));
        RNRTravellingLaser laser = go.GetComponent<RNRTravellingLaser>();
        // The end point is the player's position when fired, not a tracked target.
        laser.SetEndPoint(GlobalData.Player.VisualCenter.position);

        _isLeftEye = !_isLeftEye;
        _timer = 0;
    }
}
