/*
 * Chooses and warms up the Guardian's next attack from the current frame of its Face sprite
 * animation. A frame above 11 selects the bounce laser, 8 to 11 the spawn attack, 4 to 7 the fan
 * laser, and 3 or less the projectile attack, and the matching eye glow is shown. Perform raises
 * that glow's _Multiply alpha by FadeInSpeed per second; once it is fully opaque, Perform
 * activates the chosen attack behavior on the handler. This behavior also owns the mouth:
 * OpenMouth and CloseMouth set a target that Update slides the Mouth transform toward. Attack
 * behaviors read IsMouthOpen, MouthSpawn and GetModifiedInterval from here.
 */
using UnityEngine;

public class RNRGuardianAttackSelectBehavior : RNRPatternBehavior
{
    #region Public Member Variables
    public Color BounceEyeTint = Color.white;
    public Color BounceEyeHue = Color.black;
    public Color FanEyeTint = Color.white;
    public Color FanEyeHue = Color.black;
    public Color SkullEyeTint = Color.white;
    public Color SkullEyeHue = Color.black;
    public Color FaceEyeTint = Color.white;
    public Color FaceEyeHue = Color.black;

    public float FadeInSpeed = 5;

    public exSprite Face;
    public GameObject SingleEyeGlow;
    public GameObject SkullEyeGlow;
    public GameObject FaceEyeGlow;
    public GameObject LaserCharge;

    public float MouthOpenDistance = 20;
    public float MouthSpeed = 10;

    public Transform Mouth;
    public Transform MouthSpawn;

    public float MinAttackInterval = 0.1f;
    #endregion

    #region Private Vars
    private int _faceFrame;

    private RNRBossSpinBounceBehavior _spinBehavior;

    private Color _currentColor = Color.white;

    private Vector3 _mouthOpenPosition = Vector3.zero;
    private Vector3 _mouthClosePosition = Vector3.zero;
    private Vector3 _desiredMouthPositon = Vector3.zero;
    #endregion

    #region Properties
    public bool IsMouthOpen
    {
        get
        {
            // This is true only once the mouth both targets the open position and has reached it.
            // Unity's Vector3 equality is approximate, and Update lands exactly on the target on
            // its last step.
            return _desiredMouthPositon == _mouthOpenPosition &&
                   Mouth.localPosition == _mouthOpenPosition;
        }
    }

    public bool IsMouthClosed
    {
        get
        {
            // This mirrors IsMouthOpen for the closed position.
            return _desiredMouthPositon == _mouthClosePosition &&
                   Mouth.localPosition == _mouthClosePosition;
        }
    }
    #endregion

    #region Behavior Methods
    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginAttackWarmup;

        _mouthClosePosition = Mouth.localPosition;
        // The starting local position counts as closed, and open lies MouthOpenDistance below it.
        // For example, closed at (0,0,0) with distance 20 gives open at (0,-20,0).
        _mouthOpenPosition = _mouthClosePosition + Vector3.down * MouthOpenDistance;

        _desiredMouthPositon = _mouthClosePosition;

        SingleEyeGlow.renderer.material.GetColor("_Multiply");
        RNRHelper.AddMaterialDestructor(SingleEyeGlow);

        SkullEyeGlow.renderer.material.GetColor("_Multiply");
        RNRHelper.AddMaterialDestructor(SkullEyeGlow);

        FaceEyeGlow.renderer.material.GetColor("_Multiply");
        RNRHelper.AddMaterialDestructor(FaceEyeGlow);

        FaceEyeGlow.renderer.material.SetColor("_Screen", FaceEyeHue);
        SkullEyeGlow.renderer.material.SetColor("_Screen", SkullEyeHue);

        // The tint alphas are forced to 0 on these fields, and the warm-up methods later pass
        // these fields to the materials as _TintColor.
        BounceEyeTint.a = 0;
        FanEyeTint.a = 0;
        SkullEyeTint.a = 0;
        FaceEyeTint.a = 0;

        _spinBehavior = GetComponent<RNRBossSpinBounceBehavior>();

        SingleEyeGlow.gameObject.SetActive(false);
        SkullEyeGlow.gameObject.SetActive(false);
        FaceEyeGlow.gameObject.SetActive(false);
        LaserCharge.gameObject.SetActive(false);

        // On death, InterruptBehavior hides every glow and the laser charge, so none stays lit.
        Handler.GetComponent<RNRHealthComponent>().Killed += InterruptBehavior;
    }

    public void InterruptBehavior()
    {
        SingleEyeGlow.gameObject.SetActive(false);
        SkullEyeGlow.gameObject.SetActive(false);
        FaceEyeGlow.gameObject.SetActive(false);
        LaserCharge.gameObject.SetActive(false);
    }

    private void BeginAttackWarmup(RNRAIBehavior aBehavior)
    {
        // The frame is stored because Perform and PerformSingleEyeWarmup branch on it again with
        // the same thresholds.
        _faceFrame = Face.spanim.GetCurFrameIndex();

        if(_faceFrame > 11)
        {
            WarmUpBounceLaser();
        }
        else if(_faceFrame > 7)
        {
            WarmUpSpawnAttack();
        }
        else if(_faceFrame > 3)
        {
            WarmUpFanLaser();
        }
        else
        {
            WarmUpProjectileAttack();
        }
    }

    private void WarmUpBounceLaser()
    {
        SingleEyeGlow.SetActive(true);
        LaserCharge.SetActive(true);

        SingleEyeGlow.renderer.material.SetColor("_TintColor", BounceEyeTint);
        SingleEyeGlow.renderer.material.SetColor("_HueColor", BounceEyeHue);
    }

    private void WarmUpSpawnAttack()
    {
        FaceEyeGlow.gameObject.SetActive(true);

        FaceEyeGlow.renderer.material.SetColor("_TintColor", FaceEyeTint);
    }

    private void WarmUpFanLaser()
    {
        SingleEyeGlow.SetActive(true);
        LaserCharge.SetActive(true);

        SingleEyeGlow.renderer.material.SetColor("_TintColor", FanEyeTint);
        SingleEyeGlow.renderer.material.SetColor("_HueColor", FanEyeHue);
    }

    private void WarmUpProjectileAttack()
    {
        SkullEyeGlow.SetActive(true);

        SkullEyeGlow.renderer.material.SetColor("_TintColor", SkullEyeTint);
    }

    public override bool Perform()
    {
        // These thresholds must match BeginAttackWarmup, so the glow faded in here is the one that
        // was shown.
        if(_faceFrame > 11)
        {
            return PerformSingleEyeWarmup();
        }
        else if(_faceFrame > 7)
        {
            return PerformFaceWarmup();
        }
        else if(_faceFrame > 3)
        {
            return PerformSingleEyeWarmup();
        }
        else
        {
            return PerformSkullWarmup();
        }
    }

    private bool PerformSingleEyeWarmup()
    {
        // The alpha is read back from the material every frame, so fade progress lives in the
        // material rather than in this component. With FadeInSpeed 5, an alpha starting at 0
        // reaches 1 after about 0.2 seconds. If the alpha is already 1, the attack is activated on
        // the first call.
        _currentColor = SingleEyeGlow.renderer.material.GetColor("_Multiply");

        if (_currentColor.a < 1)
        {
            _currentColor.a += Time.deltaTime * FadeInSpeed;
            _currentColor.a = Mathf.Clamp(_currentColor.a, 0, 1);

            SingleEyeGlow.renderer.material.SetColor("_Multiply", _currentColor);
        }
        else
        {
            LaserCharge.SetActive(false);

            if(_faceFrame > 11)
            {
                // Perform itself always returns false here. The switch happens by activating the
                // next behavior on the handler.
                Handler.ActivateBehavior<RNRGuardianBounceLaserAttack>();
            }
            else
            {
                Handler.ActivateBehavior<RNRGuardianFanLaserAttack>();
            }
        }

        return false;
    }

    private bool PerformSkullWarmup()
    {
        _currentColor = SkullEyeGlow.renderer.material.GetColor("_Multiply");

        if (_currentColor.a < 1)
        {
            _currentColor.a += Time.deltaTime * FadeInSpeed;
            _currentColor.a = Mathf.Clamp(_currentColor.a, 0, 1);

            SkullEyeGlow.renderer.material.SetColor("_Multiply", _currentColor);
        }
        else
        {
            // This activates the same way as the single-eye case once the skull glow's alpha
            // reaches 1.
            Handler.ActivateBehavior<RNRGuardianProjectileAttack>();
        }

        return false;
    }

    private bool PerformFaceWarmup()
    {
        _currentColor = FaceEyeGlow.renderer.material.GetColor("_Multiply");

        if (_currentColor.a < 1)
        {
            _currentColor.a += Time.deltaTime * FadeInSpeed;
            _currentColor.a = Mathf.Clamp(_currentColor.a, 0, 1);

            FaceEyeGlow.renderer.material.SetColor("_Multiply", _currentColor);
        }
        else
        {
            Handler.ActivateBehavior<RNRGuardianSpawnAttack>();
        }

        return false;
    }
    #endregion

    public void OpenMouth()
    {
        _desiredMouthPositon = _mouthOpenPosition;
    }

    public void CloseMouth()
    {
        _desiredMouthPositon = _mouthClosePosition;
    }

    private void Update()
    {
        // Each step is capped at the remaining distance, so the mouth lands on the target instead
        // of overshooting. At MouthSpeed 10 and 60 frames per second it moves about 0.17 units per
        // frame, so a 20-unit opening takes about 2 seconds.
        if (Mouth.localPosition != _desiredMouthPositon)
        {
            Vector3 diff = _desiredMouthPositon - Mouth.localPosition;
            Vector3 delta = diff.normalized * MouthSpeed * Time.deltaTime;

            // If moving will put us past our desired
            //  position, just move to the desired position.
            if (delta.magnitude > diff.magnitude)
            {
                delta = diff;
            }

            Mouth.localPosition += delta;
        }
    }

    //### Needed by the projectile attacks to get interval based on spin speed.
    public float GetModifiedInterval(float aStartInterval)
    {
        // The interval shrinks as the spin behavior's SpeedModifier grows, but never below
        // MinAttackInterval. A start of 0.2 with modifier 0.5 gives 0.1. Modifier 0.9 gives 0.02,
        // which is raised to the default 0.1.
        return Mathf.Max(aStartInterval - _spinBehavior.SpeedModifier * aStartInterval, MinAttackInterval);
    }
}
