/*
 * Uses a guardian totem's paused spin animation as a direction indicator. Each frame, while the
 * totem is alive and has a Guardian, the sprite is set to the frame for the compass direction from
 * the totem's center to the guardian's visual center. On Killed, the totem deals itself static
 * damage of twice its max HP.
 */
using UnityEngine;

public class RNR_MON_Guardian_Totem_Anim_Controller : MonoBehaviour
{
	//-------------------------------------------------------------------------
    #region Instance Fields
    //-------------------------------------------------------------------------
	private RNRHealthComponent _health = null;
    public exSprite Sprite = null;
    public string SpinAnim = string.Empty;
	public RNRActor Guardian = null;
	/// <summary>
	/// Last computed direction from the totem to the guardian, refreshed in Update.
	/// </summary>
	private EventsDelegatesAndEnums.ComplexDirection _facingDirection = 0;
	//-------------------------------------------------------------------------
	#endregion
	//-------------------------------------------------------------------------
	#region MonoBehavior Methods
    //-------------------------------------------------------------------------
    //INITIALIZATION
    void Start()
    {
		_health = GetComponent<RNRHealthComponent>();

        // Falls back to an exSprite on the same object when none is assigned.
        if (Sprite == null)
        {
            Sprite = GetComponent<exSprite>();
        }

		// Play followed by Pause turns the spin clip into a frame source; Update picks frames by
		// direction instead of letting the clip run.
		Sprite.spanim.Play(SpinAnim);
        Sprite.spanim.Pause();

		_health.Killed += KillTotem;
	}
	//-------------------------------------------------------------------------
    void KillTotem()
	{
		// Deals static damage through the totem's own health component; with MaxHP 40, that is 80.
		if(_health != null)
		{
			RNRDamageInfo damageInfo = new RNRDamageInfo();
			damageInfo.DamageMethod = EventsDelegatesAndEnums.DamageMethod.Static;
			damageInfo.StaticDamage = _health.MaxHP * 2; //probably don't need this *2 but little extra oomph can't hurt
			_health.TakeDamage(damageInfo);
		}
	}
	//-------------------------------------------------------------------------
    void Update()
	{
		// Stops turning once dead or while no Guardian is set; SetGuardian can assign one later.
		if(_health.HitPoints <= 0 || Guardian == null)
		{
			return;
		}

		_facingDirection = RNRHelper.Vector3ToComplexDirection(RNRHelper.GetBestComplexDirection(_health.Center.position, 
																								  Guardian.VisualCenter.position));

		int frameIndex = 0;
		// Frames run clockwise from East: East 0, SouthEast 1, South 2, and so on through
		// NorthEast 7. Any other value leaves frame 0.
		switch (_facingDirection)
		{
		case EventsDelegatesAndEnums.ComplexDirection.East:
			frameIndex = 0;
			break;
		case EventsDelegatesAndEnums.ComplexDirection.NorthEast:
			frameIndex = 7;
			break;
		case EventsDelegatesAndEnums.ComplexDirection.North:
			frameIndex = 6;
			break;
		case EventsDelegatesAndEnums.ComplexDirection.NorthWest:
			frameIndex = 5;
			break;
		case EventsDelegatesAndEnums.ComplexDirection.West:
			frameIndex = 4;
			break;
		case EventsDelegatesAndEnums.ComplexDirection.SouthWest:
			frameIndex = 3;
			break;
		case EventsDelegatesAndEnums.ComplexDirection.South:
			frameIndex = 2;
			break;
		case EventsDelegatesAndEnums.ComplexDirection.SouthEast:
			frameIndex = 1;
			break;
		}

        // Sets the frame only when it differs, so an unchanged direction does no work.
        if (Sprite.spanim.GetCurFrameIndex() != frameIndex)
		{
			Sprite.spanim.SetFrame(SpinAnim, frameIndex);
		}
	}
	//-------------------------------------------------------------------------
    public void SetGuardian(RNRActor aGuardian)
	{
		Guardian = aGuardian;
	}
	//-------------------------------------------------------------------------
    void OnDestroy()
	{
		// Unsubscribes so the health component holds no handler for a destroyed totem; _health
		// must have been found in Start.
		_health.Killed -= KillTotem;
	}
	//-------------------------------------------------------------------------
    #endregion
	//-------------------------------------------------------------------------
}
