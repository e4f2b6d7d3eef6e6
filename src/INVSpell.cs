/*
 * Runs a channelled spell through the player's "Big Cast" animations. Using the item starts "Big
 * Cast In" and stops the player moving. While the spell is equipped, entering the "Big Cast Loop"
 * state takes StartManaCost. Each frame in that state drains mana on a timer, and leaving it stops
 * the magic stream. Ending the item forces "Big Cast Out", closes the spell book and turns off the
 * hourglass if the cast found it inactive.
 */
using UnityEngine;

public class INVSpell : INVEquipment
{
    public int StartManaCost = 1;
    public int UpdateManaCost = 1;
    public float ManaDrainInterval = 0.25f;

    private float _spellTimer;
    private bool _turnedOnHourglass;

    public event EventsDelegatesAndEnums.NotifyHandler SpellBegin;
    public event EventsDelegatesAndEnums.NotifyHandler SpellUpdate;
    public event EventsDelegatesAndEnums.NotifyHandler SpellEnd;

    /// <summary>
    /// These bindings are made once per instance, so each equip adds the animation-state handlers
    /// and each unequip removes them.
    /// </summary>
    public INVSpell()
    {
        Equipped += SubscribeAnimationEvents;
        UnEquipped += UnsubscribeAnimationEvents;
        ItemBegan += BeginSpellAnimation;
        ItemEnded += EndSpellAnimation;
    }

    public override void SetupItemValues()
    {
        base.SetupItemValues();
    }

    /// <summary>
    /// Every Equipped must be matched by an UnEquipped. Delegates stack, so a second subscription
    /// would run the drain twice per frame.
    /// </summary>
    private void SubscribeAnimationEvents()
    {
        RNR_Rack_Body_Anim_Controller rackAnimController = GlobalData.Player.GetComponent<RNR_Rack_Body_Anim_Controller>();
        rackAnimController.GetAnimationState("Big Cast Loop").Enter += BeginSpellEffect;
        rackAnimController.GetAnimationState("Big Cast Loop").Update += UpdateSpellEffect;
        rackAnimController.GetAnimationState("Big Cast Loop").Exit += EndSpellEffect;
    }

    private void UnsubscribeAnimationEvents()
    {
        RNR_Rack_Body_Anim_Controller rackAnimController = GlobalData.Player.GetComponent<RNR_Rack_Body_Anim_Controller>();
        rackAnimController.GetAnimationState("Big Cast Loop").Enter -= BeginSpellEffect;
        rackAnimController.GetAnimationState("Big Cast Loop").Update -= UpdateSpellEffect;
        rackAnimController.GetAnimationState("Big Cast Loop").Exit -= EndSpellEffect;
    }

    /// <summary>
    /// A new cast is blocked while there is too little mana for the start cost, or while "Big Cast
    /// Out" is still playing.
    /// </summary>
    public override bool CanBeUsed()
    {
        return GlobalData.Player.Mana >= StartManaCost && GlobalData.Player.CurrentAnimationState.Name != "Big Cast Out";
    }

    private void BeginSpellEffect(RNRAnimationState aState)
    {
        OnSpellBegin();
        _spellTimer = 0.0f;
        GlobalData.Player.BeginMagicStream();
    }

    private void UpdateSpellEffect(RNRAnimationState aState)
    {
        OnSpellUpdate();
        // Running short of mana ends the item, and EndSpellAnimation then forces the cast out.
        if (GlobalData.Player.Mana < UpdateManaCost)
        {
            OnItemEnded();
        }

        _spellTimer += Time.deltaTime;
        // With frames of 0.02 s, the timer first passes 0.25 on the 13th frame (0.26). One
        // UpdateManaCost is spent and the hourglass gains 0.25. The 0.01 excess is dropped when
        // the timer restarts at zero.
        if (_spellTimer > ManaDrainInterval)
        {
            _spellTimer = 0.0f;
            GlobalData.Player.SpendMana(UpdateManaCost);
            GlobalData.Player.Hourglass.IncrementLifeTime(ManaDrainInterval, false);
        }
    }

    private void EndSpellEffect(RNRAnimationState aState)
    {
        OnSpellEnd();
        GlobalData.Player.EndMagicStream();
    }

    private void BeginSpellAnimation()
    {
        GlobalData.Player.SetAnimationState("Big Cast In");
        GlobalData.Player.Actor.SetSpeed(0);
        GlobalData.Player.BeginSpellBookOpen();
        
        // Turn the hourglass off if it was off when we began using the spell.
        if (!GlobalData.Player.Hourglass.IsActive)
        {
            // The flag is set only on this branch, so EndSpellAnimation calls TurnOff only when
            // the hourglass was inactive as the cast began.
            GlobalData.Player.Hourglass.IncrementLifeTime(100, false);
            _turnedOnHourglass = true;
        }
        else
        {
            _turnedOnHourglass = false;
        }

        if (GlobalData.Player.IceShot != null)
        {
            GlobalData.Player.IceShot.InterruptIceShot();
        }
    }

    protected void EndSpellAnimation()
    {
        string state = GlobalData.Player.CurrentAnimationState.Name;
        // Only the in and loop states are forced to "Big Cast Out", so ending during any other
        // animation leaves it alone.
        if (state == "Big Cast Loop" || state == "Big Cast In")
        {
            GlobalData.Player.Actor.ForceSetAnimationState("Big Cast Out");
        }
        GlobalData.Player.BeginSpellBookClose();
        if (_turnedOnHourglass)
        {
            GlobalData.Player.Hourglass.TurnOff();
        }
    }

    public void OnSpellBegin()
    {
        if (SpellBegin != null)
        {
            SpellBegin();
        }

        // SpellBegin listeners run before the start cost is taken. A cost of zero or less spends
        // nothing.
        if (StartManaCost > 0)
        {
            GlobalData.Player.SpendMana(StartManaCost);
        }
    }

    public void OnSpellUpdate()
    {
        if (SpellUpdate != null)
        {
            SpellUpdate();
        }
    }

    public void OnSpellEnd()
    {
        if (SpellEnd != null)
        {
            SpellEnd();
        }
    }
}
