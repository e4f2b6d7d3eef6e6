using UnityEngine;

/// <summary>
/// Main logic for a monster that is using a player detector to determine if it found a player
/// </summary>
public class RNRPlayerDetectedBehavior : RNRDistanceActivateBehavior 
{
	//Settings
    /// <summary>
    /// The bullet prefab to fire
    /// </summary>
    public GameObject BulletPrefab;
    /// <summary>
    /// How long between each bullet is fired
    /// </summary>
    public float ShotInterval = 0.25f;
    /// <summary>
    /// How far the bullet is moved from the center of the transform along its firing path
    /// </summary>
    public float ShotOffset = 0.5f;
    /// <summary>
    /// The sensor (like a spotlight) that is used to detect the player
    /// </summary>
    public Transform Detector;
    /// <summary>
    /// The visualizer component that provides the visual element of the player detector
    /// </summary>
    public RNRDetectorVisualizer Visualizer;
    /// <summary>
    /// The spawner to use in between bullet shots
    /// </summary>
    public RNRBulletSpawner TailSpawner;
    /// <summary>
    /// A bullet hell launcher to use to create a chaotic burst of bullets
    /// </summary>
    public RNRBulletHellLauncher Launcher;
    /// <summary>
    /// How long between each screen flash used to create a warning
    /// </summary>
    public float FlashInterval = 0.5f;
    /// <summary>
    /// Cone angle that the detector checks to determine if the player is within its search area
    /// </summary>
    public float MinDetectionAngle = 45f;
    /// <summary>
    /// LayerMask used when determining if a player has been detected, so that walls and terrain obstruct the detection
    /// </summary>
    public LayerMask ObstructionLayers = new LayerMask();
    /// <summary>
    /// How many bullets to fire when the player is detected
    /// </summary>
    public int ShotCount = 5;
    /// <summary>
    /// Color to flash to indicate the player has been detected by the detector
    /// </summary>
    public Color ActivateScreen = Color.red;
	
	//private variables
	private float _length;
	private float _timer;
	private int _shotsFired;
	private int _flashCount;
	private RNRSpriteEffects _spriteEffects;
	private RNRMessenger _messenger;

	//Events
    public event EventsDelegatesAndEnums.NotifyHandler PlayerDetected;

    //Methods
    protected override void Start()
    {
        base.Start();

        _spriteEffects = Handler.GetComponent<RNRSpriteEffects>();
        _messenger = GetComponent<RNRMessenger>();

        if (Visualizer != null)
        {
            // The visualizer length matches the activation range, so the beam shows how far
            // detection reaches.
            Visualizer.MaxLength = ActivateDistance;
        }        

        if (Launcher == null)
        {
            // Without a launcher, the duration covers every shot plus a small margin. For example,
            // 5 × 0.25 + 0.1 = 1.35 seconds.
            _length = ShotCount * ShotInterval + 0.1f;
        }
        else
        {
            _length = Launcher.Length;
        }        

        BehaviorStarted += BeginAttack;
        BehaviorCompleted += EndAttack;
    }
    private void BeginAttack(RNRAIBehavior aBehavior)
    {
        if (Launcher != null)
        {
            Launcher.BeginLaunch();
        }

        _shotsFired = 0;
        _flashCount = 0;
        _timer = 0;
        _spriteEffects.FlashColors(Color.white, ActivateScreen);

        // The event is raised only when there are subscribers.
        if (PlayerDetected != null)
        {
            PlayerDetected();
        }
    }
    private void EndAttack(RNRAIBehavior aBehavior)
    {
        if (Launcher != null)
        {
            Launcher.EndLaunch();
        }
    }
    public override void DistanceActivate()
    {
        // Detection is not re-run while already attacking or while waiting for activation.
        if (Handler.CurrentBehavior == this || Handler.CurrentBehavior.GetType() == typeof(RNRAwaitActivationBehavior))
        {
            return;
        }

        if (DetermineDetection())
        {
            Handler.ActivateBehavior<RNRPlayerDetectedBehavior>();
        }
    }
    /// <summary>
    /// Determines whether the player is within the cone of detection of the player detector
    /// </summary>
    private bool DetermineDetection()
    {
        Vector2 toPlayer = GlobalData.Player.VisualCenter.position - transform.position;

        // This range check comes before the angle test and the line-of-sight cast.
        if (toPlayer.magnitude > ActivateDistance)
        {
            return false;
        }

        float angleToPlayer = Mathf.Abs(RNRHelper.SignedAngleBetweenXYVectors(Detector.right, toPlayer));

        RaycastHit hit;

        // The player must be within half of MinDetectionAngle of the detector's right axis and
        // have no obstruction on the line. With 45 degrees, that means within 22.5 degrees.
        if (angleToPlayer < MinDetectionAngle / 2 && !Physics.Linecast(transform.position, GlobalData.Player.VisualCenter.position, out hit, ObstructionLayers.value))
        {
            return true;
        }

        return false;
    }
    public override bool Perform()
    {
        if (_timer > _length)
        {
            return true;
        }

        // Shot n fires once the timer passes n * ShotInterval, so the first shot goes out on the
        // first frame the timer is above zero. The shot count is bounded by ShotCount and the
        // attack duration.
        if (BulletPrefab != null && _shotsFired < ShotCount && _timer > ShotInterval * _shotsFired)
        {
            Vector3 shotLoc = Detector.position + Detector.right * ShotOffset;

            Instantiate(BulletPrefab, shotLoc, RNRHelper.GetZRotation(Detector.right));
            
            TailSpawner.transform.position = shotLoc;
            TailSpawner.PlaySpawnAnim();

            _shotsFired++;
        }

        // Flashes repeat every FlashInterval, on top of the flash already shown in BeginAttack.
        if (_timer > FlashInterval * _flashCount)
        {
            _spriteEffects.FlashColors(Color.white, ActivateScreen);
            _flashCount++;
        }
        
        _timer += Time.deltaTime;
        return false;
    }
    protected override void OnDrawGizmos()
    {
        if (Detector == null)
        {
            return;
        }

        Gizmos.DrawWireSphere(Detector.position, ActivateDistance);
    }
}
