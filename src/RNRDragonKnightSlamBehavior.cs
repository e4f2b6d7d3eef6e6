using UnityEngine;

/// <summary>
/// Slams the dragon knight down onto the player in three phases. While rising, it tracks the point
/// at SlamTop height above the player. Once within SlamBeginDistance of that point, it switches to
/// the slam look and, after SlamDelay, moves down until it reaches the player's recorded height. At
/// impact it triggers the explosion and crawlers and restores the collider, targetability, sprite
/// effects and layer membership. It then waits PauseLength seconds, points the camera back at the
/// boss and completes. _isJumpFromTower is set whenever the breath behavior starts and is cleared
/// when a slam completes.
/// </summary>
public class RNRDragonKnightSlamBehavior : RNRActivateBehavior 
{
    public Color SlamMultiply = Color.white;
    public Color SlamScreen = Color.black;

    public float RiseSpeed = 2f;
    public float SlamSpeed = 5f;
    public float SlamDelay = 2f;
    private float _delayTimer;
    

    public Transform SlamTop;

    private Vector3 _slamStart = Vector3.zero;
    public float SlamBeginDistance = 5f;
    public float SlamEndDistance = 25f;
    private Vector3 _slamEnd = Vector3.zero;

    public RNRSpriteEffects SpriteEffects;

    private bool _isSlamming = false;
    public bool IsSlamming { get { return _isSlamming; } }

    public bool IsRising
    {
        get
        {
            // This is false once slamming begins, and it stays false through the pause after the
            // explosion.
            return Handler.CurrentBehavior == this && _isSlamming == false;
        }
    }

    public Vector3 SlamStart { get { return _slamStart; } }

    public Vector3 SlamEnd { get { return _slamEnd; } }

    public float PauseLength = 3;
    private float _pauseTimer;

    public exSprite SlamParticle;

    public exSprite Knight;
    public GameObject LightningCrawler;
    public int LightningCrawlerCount = 10;

    public float MinShadowScale = 0.01f;
    public float MaxShadowScale = 0.05f;

    private RNRLayerElement _layerElement;
    private RNRDragonKnightBreathBehavior _breathBehavior;
    private bool _isJumpFromTower = false;

    public bool IsJumpFromTower { get { return _isJumpFromTower; } }

    protected override void Start()
    {
        base.Start();

        _breathBehavior = GetComponent<RNRDragonKnightBreathBehavior>();
        _layerElement = Handler.GetComponent<RNRLayerElement>();
        // The layer element starts disabled, and impact re-adds it to the layer manager.
        _layerElement.enabled = false;

        RNRDragonBossData bossData = (RNRDragonBossData)FindObjectOfType(typeof(RNRDragonBossData));
        SlamTop = bossData.SlamTop;

        BehaviorStarted += BeginSlam;

        SlamParticle.enabled = false;

        _breathBehavior.BehaviorStarted += delegate(RNRAIBehavior aBreathBehavior)
        {
            _isJumpFromTower = true;
        };
    }

    private bool _explosionTriggered = false;

    void BeginSlam(RNRAIBehavior aBehavior)
    {
        _isSlamming = false;
        // This is a provisional target; the end point is taken again when the dive begins.
        _slamEnd = GlobalData.Player.VisualCenter.position;
        _explosionTriggered = false;

        _slamStart = new Vector3(_slamEnd.x, 
            SlamTop.position.y,
            _slamEnd.z);

        _pauseTimer = 0;

        Handler.Actor.SetSpeed(RiseSpeed);

        // Coming out of fire breath plays "Launch"; any other entry plays "Fly".
        if (Handler.Actor.CurrentAnimationState.Name == "Fire Breath")
        {
            Handler.Actor.SetAnimationState("Launch");
        }
        else
        {
            Handler.Actor.SetAnimationState("Fly");
        }

        _delayTimer = 0;

        if (RNRBossCamera.Instance != null)
        {
            RNRBossCamera.Instance.ReturnToPlayer();
        }
    }

    public RNRExplosive SlamExplosion;

    public override bool Perform()
    {
        if (_explosionTriggered)
        {
            if (_pauseTimer > PauseLength)
            {
                if (RNRBossCamera.Instance != null)
                {
                    RNRBossCamera.Instance.BeginFollowBoss();
                }

                _isJumpFromTower = false;
                return true;
            }
            else
            {
                _pauseTimer += Time.deltaTime;
            }
        }
        else if (_isSlamming)
        {
            // Impact happens once the boss is at or below the target height. Setting
            // _explosionTriggered moves later frames to the pause branch, so the explosion fires
            // only once.
            if (Handler.transform.position.y <= _slamEnd.y)
            {
                SlamExplosion.TriggerExplosion();
                SpawnLightningCrawlers();
                _explosionTriggered = true;

                Handler.collider.enabled = true;
                SendMessageUpwards("MakeTargetable", true);
                Handler.Actor.ResetMotor();

                SpriteEffects.enabled = true;

                // Re-adds the boss to its starting layer, undoing the launch behavior's removal.
                RNRLayerManager.AddToManager(_layerElement, _layerElement.StartLayerName);
            }

            // _delayTimer advances only in this branch, so the dive begins SlamDelay seconds after
            // the slam phase starts.
            if (_delayTimer > SlamDelay)
            {
                Handler.Actor.Move(Vector3.down);
            }

            _delayTimer += Time.deltaTime;
        }
        else
        {
            // The distance ignores z. Once the boss is within SlamBeginDistance of the point above
            // the player, the dive starts and this frame returns.
            if (Vector2.Distance(Handler.transform.position, _slamStart) < SlamBeginDistance)
            {
                _isSlamming = true;
                Handler.Actor.SetAnimationState("Slam");
                Handler.Actor.SetSpeed(SlamSpeed);
                _slamEnd = GlobalData.Player.VisualCenter.position;

                SlamParticle.enabled = true;
                SlamParticle.spanim.PlayDefault();

                SpriteEffects.HardSetColors(SlamMultiply, SlamScreen);
                SpriteEffects.enabled = false;

                return false;
            }

            // The target above the player is recomputed every frame, so the rise follows a moving
            // player.
            _slamStart = GlobalData.Player.VisualCenter.position;
            _slamStart.y = SlamTop.position.y;

            // The boss moves only in "Fly", or in "Launch" once the animation is past frame 0.
            if (Handler.Actor.CurrentAnimationState.Name == "Fly" ||
                Handler.Actor.CurrentAnimationState.Name == "Launch" && Knight.spanim.GetCurFrameIndex() != 0)
            {
                Handler.Actor.Move(_slamStart - Handler.transform.position);
            }
        }

        return false;
    }

    private void SpawnLightningCrawlers()
    {
        // The crawlers are spread evenly around a circle. For example, 10 crawlers are 36° apart,
        // at 0°, 36° and so on up to 324°.
        float angleDiff = 360f / LightningCrawlerCount;

        for (int i = 0; i < LightningCrawlerCount; i++)
        {
            Instantiate(LightningCrawler, transform.position, RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(angleDiff * i)));
        }
    }

    public override void DebugDraw()
    {
        if (SlamTop == null)
        {
            return;
        }

        // Draws a horizontal line at the height of SlamTop.
        Gizmos.DrawLine(SlamTop.transform.position - Vector3.right * 1000,
            SlamTop.transform.position + Vector3.right * 1000);
    }
}
