/*
 * Lets the player pick a soul amount on a slider, then spends that many souls and reports the
 * amount to a receiver object. SetupDonationPanel stores the bounds, which reach the slider only
 * if it runs before InitializePanel, because InitializePanel is where the slider reads them.
 * Horizontal input on the slider item steps the value once per fresh press, then auto-repeats and
 * speeds up the longer it is held. Every value change goes through ApplyAmount to redraw the
 * number. Confirm spends the souls and notifies the receiver; cancel only closes the panel.
 */
using UnityEngine;

public class RNRDonationPanel : RNRMenuPanel
{
    public RNRSpriteFontLayout PromptText = null;
    public RNRUISlider Slider = null;
    public RNRMenuItem ConfirmItem = null;
    public RNRMenuItem CancelItem = null;
    public exSpriteFont AmountFont = null;

    public float RepeatStartDelay = 0.5f;
    public float RepeatIntervalLength = 0.1f;
    public int NotchSpeedIncrease = 20;

    private int _minDonation = 1;
    private int _maxDonation = 100;
    private GameObject _confirmReceiver = null;
    private string _confirmMethod = string.Empty;

    private RNRMenuItem _sliderItem = null;
    private float _pressTimer = 0.0f;
    private int _keyDirection = 0;
    private int _repeatAmount = 0;

    protected override void InitializePanel()
    {
        base.InitializePanel();
        // The slider is configured from _minDonation and _maxDonation as they stand now, so any
        // later SetupDonationPanel call does not change it.
        Slider.SetupSlider(_minDonation, _minDonation, _maxDonation, _maxDonation - 1);
        Slider.ValueChanged += ApplyAmount;
        Slider.DecreaseByIncrement();
        _sliderItem = Slider.GetComponent<RNRMenuItem>();
        // Called directly so the amount text matches the slider's starting value.
        ApplyAmount();
        ConfirmItem.Clicked += MakeDonation;
        CancelItem.Clicked += CloseDonationPanel;
    }
    public void SetupDonationPanel(int aMinDonation, int aMaxDonation, string aPromptTextID, GameObject aConfirmReceiver, string aConfirmMethod)
    {
        PromptText.SetText(GlobalData.GetLocalizedString(aPromptTextID));
        // The upper bound is capped by the souls the player owns. For example, with 30 souls and
        // aMaxDonation 100, the maximum becomes 30.
        _maxDonation = Mathf.Min(aMaxDonation, GlobalData.Player.Inventory.SoulCount);
        _minDonation = Mathf.Clamp(aMinDonation, 1, _maxDonation);
        _confirmReceiver = aConfirmReceiver;
        _confirmMethod = aConfirmMethod;
    }

    private void MakeDonation(RNRMenuItem aItem)
    {
        // Souls are spent before the receiver is messaged, and the receiver gets the slider value.
        GlobalData.Player.Inventory.SpendSouls((int)Slider.CurrentValue);
        _confirmReceiver.SendMessage(_confirmMethod, Slider.CurrentValue);
        ClosePanel();
    }
    private void CloseDonationPanel(RNRMenuItem aItem)
    {
        ClosePanel();
    }

    public override void HandleCustomInput()
    {
        if (SelectedItem == _sliderItem)
        {
            Vector2 movement = RNRInputHandler.GetMovement();
            // The previous direction shows whether this is a fresh press. Switching straight from
            // right to left steps once but keeps the timer and repeat count.
            int lastKeyDir = _keyDirection;
            if (movement.x > RNRInputHandler.DeadZone)
            {
                _keyDirection = 1;
                if (lastKeyDir != 1)
                {
                    Slider.IncreaseByIncrement();
                    ApplyAmount();
                }
            }
            else if (movement.x < -RNRInputHandler.DeadZone)
            {
                _keyDirection = -1;
                if (lastKeyDir != -1)
                {
                    Slider.DecreaseByIncrement();
                    ApplyAmount();
                }
            }
            else
            {
                // Releasing the stick resets the repeat state, so the next press waits the full
                // start delay again.
                _keyDirection = 0;
                _pressTimer = 0;
                _repeatAmount = 0;
            }

            if (_keyDirection != 0)
            {
                // With the defaults 0.5 and 0.1, the first repeat fires once the timer passes 0.6.
                // Subtracting 0.1 keeps later repeats about 0.1 seconds apart.
                if (_pressTimer > RepeatStartDelay + RepeatIntervalLength)
                {
                    _pressTimer -= RepeatIntervalLength;
                    if (_keyDirection > 0)
                    {
                        Slider.IncreaseByIncrement();
                    }
                    else
                    {
                        Slider.DecreaseByIncrement();
                    }
                    ApplyAmount();
                    _repeatAmount++;
                }
                // Integer division sets the speed-up. With NotchSpeedIncrease 20, repeats 0 to 39
                // give a factor of 1 and repeats 40 to 59 give a factor of 2, so the timer runs
                // twice as fast.
                _pressTimer += GameTimer.DeltaTimeUnscaled * Mathf.Max(1, _repeatAmount / NotchSpeedIncrease);
            }
        }
    }
    
    private void ApplyAmount()
    {
        // The value is cast to int before formatting, and Commit rebuilds the sprite font with the
        // new text.
        AmountFont.text = UnityHelper.GetNumberFormattedString((int)Slider.CurrentValue);
        AmountFont.Commit();
    }
}
