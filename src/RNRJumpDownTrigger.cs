using UnityEngine;
using System.Collections;

/// <summary>
/// This class handles jumping down off of ledges.
/// When placed in a trigger, the direction from its center to the JumpDownPoint
/// represents where the player will jump to. A bezier curve is used to calculate
/// the player's jump path.
/// </summary>
[RequireComponent(typeof(RNRSoundFX))]
[RequireComponent(typeof(BoxCollider))]
public class RNRJumpDownTrigger : MonoBehaviour
{
    // The time in seconds the player must hold the joystick in order to perform this jump
    public float JumpAfterSeconds = 2.0f;
    public Vector3 StartTangent = Vector3.zero;
    public Vector3 EndTangent = Vector3.zero;
    public float FallBegin = 0.25f;

    public float Gravity = 0.010f;
    public float JumpSpeed = 1.5f;
    public float MoveAngle = 30.0f;
    public string JumpSquashAnim = string.Empty;
    public string LandSquashAnim = string.Empty;

    // Sounds played at the start and end of the jump
    public AudioClip JumpBeginSFX = null;
    public AudioClip JumpEndSFX = null;

    private RNRSoundFX _soundFX = null;

    // The player will be moved to this point when the jump is finished
    public Transform JumpDownPoint = null;
    // An instance of this particle system will be spawned at the end of the jump
    public GameObject LandParticle = null;

    // These and teleport delay define the return trip
    public Transform ReturnPoint = null;
    public float TeleportDelay = 0.3f;
	public Vector3 LandParticleOffset = Vector3.zero;
    public float ReturnDelay = 0.8f;

    // The layer to set the player to if IsSwitchLayersOnEnd is true
    public string EndLayer = string.Empty;
    public bool IsSwitchLayersOnEnd = false;

    // Variables used during the jump
    private float _jumpHoldTimer = 0.0f;
    private float _jumpTimer = 0.0f;
    private bool  _isJumping = false;
    private Vector3 _startPoint = Vector3.zero;
    private Vector3 _endPoint = Vector3.zero;
    private float _currentSpeed = 0.0f;
    private RNRSpriteFader _playerShadow = null;
    private Vector3 _shadowOffset = Vector3.zero;
    private bool _isReturning = false;
    private Vector3 _shadowStart = Vector3.zero;

    public static RNRJumpDownTrigger ActiveTrigger = null;

    // Cached for performance
    private void Start()
    {
        _soundFX = GetComponent<RNRSoundFX>();
    }

    public Vector3 JumpDirection
    {
        get { return JumpDownPoint.position - transform.position; }
    }

    public bool IsPlayerInside
    {
        get { return ActiveTrigger == this; }
    }

    public bool IsJumping
    {
        get { return _isJumping; }
    }

    // Activate the jump trigger when the player is inside and deactivate it when they leave
    private void OnTriggerEnter(Collider aOther)
    {
        if(aOther.CompareTag("Player"))
        {
            SetJumpTrigger(this);
        }
    }

    private void OnTriggerExit(Collider aOther)
    {
        if(aOther.CompareTag("Player") && ActiveTrigger == this)
        {
            SetJumpTrigger(null);
        }
    }

    // Only one instance of this object should be active at a time
    private void SetJumpTrigger(RNRJumpDownTrigger aTrigger)
    {
        if(ActiveTrigger == aTrigger)
        {
            return;
        }

        ActiveTrigger = aTrigger;
    }

    private void LateUpdate()
    {
        // Don't take input or jump when returning
        if(_isReturning)
        {
            GlobalData.Player.HideLegs();
            return;
        }

        if(_isJumping)
        {
            // && binds tighter than ||, so any "Jump" frame qualifies, but "Jump In" only counts
            // once it has left its first frame.
            if(GlobalData.Player.CurrentAnimationState.Name == "Jump" ||
               GlobalData.Player.CurrentAnimationState.Name == "Jump In" &&
               GlobalData.Player.SpriteAnimation.GetCurFrameIndex() != 0)
            {
                HandleJump();
            }
        }
        else
        {
            HandleInput();
        }
    }

    private void HandleJump()
    {
        if(_jumpTimer >= 1.0f)
        {
            CompleteJump();
            return;
        }

        // The timer is a curve parameter from 0 to 1, not seconds; each frame advances it by
        // deltaTime times the current speed, so at JumpSpeed 1.5 and no gravity the jump takes
        // about 0.67 seconds.
        GlobalData.Player.transform.position = UnityHelper.Bezier3(_startPoint, _endPoint,
                                                                   _startPoint - StartTangent,
                                                                   _endPoint - EndTangent, _jumpTimer);

        // Past FallBegin, speed grows by Gravity every frame, so the descent speeds up; the shadow
        // jumps to the landing point and fades in over the rest of the curve.
        if(_jumpTimer > FallBegin)
        {
            _currentSpeed += Gravity;

            _playerShadow.transform.position = _endPoint + _shadowOffset;
            // With FallBegin 0.25 and a timer of 0.625, alpha is (0.625 - 0.25) / 0.75 = 0.5.
            _playerShadow.SetAlpha(Mathf.Clamp01((_jumpTimer - FallBegin) / (1.0f - FallBegin)));
        }
        else
        {
            _playerShadow.transform.position = _shadowStart;
            // Before the fall the shadow stays at its starting spot and fades out, reaching zero
            // at FallBegin.
            _playerShadow.SetAlpha(1.0f - Mathf.Clamp01(_jumpTimer / FallBegin));
        }
        
        _jumpTimer += Time.deltaTime * _currentSpeed;
    }

    private void HandleInput()
    {
        if(IsPlayerInside && 
           !RNRInputHandler.GetInteractButton() && 
           !GlobalData.Player.IsTeleporting)
        {
            if(IsJumpMove())
            {
                // The check comes before the increment, so the jump starts on the first frame
                // after the hold time has been passed.
                if(_jumpHoldTimer > JumpAfterSeconds)
                {
                    BeginJump();
                }

                _jumpHoldTimer += Time.deltaTime;
            }
            else
            {
                _jumpHoldTimer = 0.0f;
            }
        }
    }

    // Return true if the active move angle is within the appropriate range
    private bool IsJumpMove()
    {
        Vector2 moveDir = RNRInputHandler.GetMovement();
        // MoveAngle is the full cone width; the input may be at most half of it away from the jump
        // direction on either side.
        return RNRHelper.AngleDifferenceBetweenXYVectors(JumpDirection, moveDir) <= MoveAngle / 2.0f;
    }

    // Start the jump sequence
    private void BeginJump()
    {
        _isJumping = true;

        RNRPlayer player = GlobalData.Player;
        _startPoint = player.transform.position;
        // The end point is offset from where the player stands, not from the trigger, so it keeps
        // the same relative shift as JumpDownPoint.
        _endPoint = _startPoint + JumpDirection;

        // Health, physics and the motor stay off for the whole jump; CompleteJump or the return
        // coroutine turns them back on.
        player.HealthComponent.enabled = false;
        GlobalData.Player.Actor.Physics.enabled = false;
        player.Actor.EnableMotor(false);
        player.EndAllPlayerActions();

        INVFireball fireball = GlobalData.Player.Inventory.SlotAItem as INVFireball;
        INVBlackBlade blackBlade = GlobalData.Player.Inventory.SlotAItem as INVBlackBlade;
        if(fireball != null)
        {
            fireball.EndFireballUse();
        }
        if(blackBlade != null)
        {
            blackBlade.InterruptSwing();
        }

        player.ForceSetFacingDirection(JumpDirection);
        player.SetDesiredFacingDirection(JumpDirection);

        RNRGameManager.PreventInput();

        _jumpTimer = 0.0f;
        _jumpHoldTimer = 0.0f;
        _currentSpeed = JumpSpeed;

        if(JumpSquashAnim != string.Empty)
        {
            player.Actor.PlaySquashStretch(JumpSquashAnim);
        }

        _soundFX.PlaySFX(JumpBeginSFX);

        _playerShadow = GlobalData.Player.HealthComponent.Shadow.GetComponent<RNRSpriteFader>();
        // The local offset is kept so the shadow can be put back under the player once it has been
        // moved to world points during the jump.
        _shadowOffset = _playerShadow.transform.localPosition; // So that it can be restored later
        _shadowStart = _playerShadow.transform.position;

        player.SetAnimationState("Jump In");
    }

    // End the jump sequence and start the return trip if there is one
    private void CompleteJump()
    {
        _isJumping = false;

        // Clearing the active trigger stops HandleInput from starting another jump straight away.
        SetJumpTrigger(null);

        RNRPlayer player = GlobalData.Player;
        player.Actor.EnableMotor(true);
        player.SetAnimationState("Jump Out");

        if(LandSquashAnim != string.Empty)
        {
            player.Actor.PlaySquashStretch(LandSquashAnim);
        }

        if(LandParticle != null)
        {
            Instantiate(LandParticle, _endPoint + LandParticleOffset, LandParticle.transform.rotation);
        }

        _soundFX.PlaySFX(JumpEndSFX);

        // With a return point the player stays at the curve's end and without physics until the
        // coroutine moves them; input stays blocked.
        if(ReturnPoint != null)
        {
            StartCoroutine("HidePlayerAfterSeconds");
        }
        else
        {
            player.HealthComponent.enabled = true;
            GlobalData.Player.Actor.Physics.enabled = true;
            player.transform.position = _endPoint;
            RNRGameManager.ResumeInput();
        }

        if(IsSwitchLayersOnEnd)
        {
            RNRLayerElement layer = GlobalData.Player.GetComponent<RNRLayerElement>();
            if(layer.Layer.Name != EndLayer)
            {
                RNRLayerManager.RemoveElementFromLayer(layer);
                RNRLayerManager.AddToManager(layer, EndLayer);
            }
        }

        _playerShadow.transform.localPosition = _shadowOffset;
        // On a return trip the coroutine sets the shadow alpha, so it is left alone here.
        if(ReturnPoint == null)
        {
            _playerShadow.SetAlpha(1.0f);
        }
    }

    // Return trip method; hide the player after TeleportDelay and move them to the return point after ReturnDelay.
    private IEnumerator HidePlayerAfterSeconds()
    {
        _isReturning = true;
        _playerShadow.SetAlpha(0.0f);
        yield return new WaitForSeconds(TeleportDelay);
        GlobalData.Player.HideSprites();
        // The second wait is measured from the hide, so ReturnDelay counts from the start of the
        // return; with 0.3 and 0.8 the move happens 0.5 seconds after hiding.
        yield return new WaitForSeconds(ReturnDelay - TeleportDelay);
        GlobalData.Player.ShowBody();
        GlobalData.Player.transform.position = ReturnPoint.position;
        GlobalData.Player.SetAnimationState("Teleport");
        GlobalData.Player.HealthComponent.Shadow.SetActive(false);
        _isReturning = false;
        _playerShadow.FadeSpriteIn();
        _playerShadow = null;
        GlobalData.Player.HealthComponent.enabled = true;
        GlobalData.Player.Actor.Physics.enabled = true;
        RNRGameManager.ResumeInput();
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Jump Ledge", false);

        if(JumpDownPoint == null)
        {
            return;
        }

        Vector3 bezierPoint = UnityHelper.Bezier3(transform.position, JumpDownPoint.position,
                                                  transform.position - StartTangent,
                                                  JumpDownPoint.position - EndTangent, FallBegin);
        Gizmos.DrawSphere(bezierPoint, 0.1f);

        Gizmos.color = Color.green;
        BoxCollider collider = GetComponent<BoxCollider>();
        if(collider == null || JumpDownPoint == null)
        {
            return;
        }

        // Half the collider width in world units; the green line shows how far along the landing
        // edge a jump can end.
        float deviation = collider.size.x / 2 * transform.localScale.x;
        float angle = UnityHelper.Vector2ToAngle(transform.right);
        Vector3 leftPoint = JumpDownPoint.position + UnityHelper.AngleToXYVector(angle) * deviation;
        Vector3 rightPoint = JumpDownPoint.position - UnityHelper.AngleToXYVector(angle) * deviation;
        Gizmos.DrawLine(leftPoint, rightPoint);
    }
}
