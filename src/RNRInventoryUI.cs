/*
 * Drives the inventory part of the HUD: ten hotkey buttons, the slot A and slot B icons, the key
 * and soul-of-the-innocent counts, a soul counter that ticks toward the inventory's SoulCount, a
 * "+N" souls-gained popup and a hotkey selection indicator. Start initializes each hotkey button
 * with IconPopCurve, caches the popup's fader and the indicator's base scale, lays out the labels
 * and hides the popup. Other objects push changes in through the public methods. Update animates
 * the soul counter, eases the indicator back to its base scale and times out the popup. State is
 * read from GlobalData.Player.Inventory and from the active save data's LevelProperties.
 */
using UnityEngine;
using System;

/// <summary>
/// Inventory UI shown when an item is selected
/// </summary>
public class RNRInventoryUI : MonoBehaviour
{
    public exSprite SlotAIcon                   = null;
    public exSprite SlotBIcon                   = null;
    public Transform Hotbar                     = null;
    public Transform SoulsIcon                  = null;
    public Transform KeyIcon                    = null;
    public Transform SOTIIcon                   = null;
    public exSpriteFont SoulsLabel              = null;
    public exSpriteFont KeysLabel               = null;
    public exSpriteFont SOTILabel               = null;
    public exSprite SallySoul                   = null;

    public exSpriteFont SoulsGainedLabel        = null;
    /// <summary>
    /// Fader on SoulsGainedLabel, fetched in Start; its alpha decides when the popup's timer runs
    /// and when its running total may reset.
    /// </summary>
    private RNRSpriteFader _soulsGainedFader    = null;
    private int _lastSoulsGained                = 0;
    private float _soulsGainedTimer             = 0;
    /// <summary>
    /// Running total shown as "+N"; it carries over between gains until the popup has fully faded
    /// out.
    /// </summary>
    private int _soulsGainedDisplay             = 0;
    /// <summary>
    /// Set by PopSoulGain and consumed by the next FixedUpdate, which refreshes and shows the
    /// popup.
    /// </summary>
    private bool _wereSoulsGained               = false;
    public float SoulsGainedPopupLength         = 4f;

    public exSprite SlotAButtonIcon             = null;
    public exSprite SlotBButtonIcon             = null;
    public string PS4SlotASprite                = string.Empty;
    public string StandaloneSlotASprite         = string.Empty;
    public string PS4SlotBSprite                = string.Empty;
    public string StandaloneSlotBSprite         = string.Empty;
    public float PS4ButtonIconScale             = 0.3f;
    public float StandaloneButtonIconScale      = 1f;

    /// <summary>
    /// Horizontal distance from the row's origin: the souls icon sits at +offset and the keys label
    /// at -offset, with the SOTI group laid out further left of the keys.
    /// </summary>
    public float StartSOTIKeySoulOffset         = 250f;
    public float LabelIconBufferSpace           = 5f;
    public float KeySOTIBufferSpace             = 10f;
    public float CharWidth                      = 10f;

    private float _soulChangeTimer              = 0f;
    /// <summary>
    /// Soul count currently shown; Update steps it toward the inventory's SoulCount instead of
    /// jumping.
    /// </summary>
    private int _soulCount                      = 0;
    public float SoulChangeInterval             = 0.1f;
    public float SoulChangePercent              = 0.1f;

    //handles original button icon scale
    private Vector3 _baseIndicatorScale         = Vector3.one;
    public GameObject HotkeyIndicator           = null;
    /// <summary>
    /// Start initializes indices 0 to 9, so this array needs at least ten assigned buttons; each
    /// index matches the same index in the inventory's HotkeyItems.
    /// </summary>
    public RNRHotkeyButton[] HotKeyButtons      = new RNRHotkeyButton[10];
    /// <summary>
    /// Handed to every hotkey button in Start; its value rises from 1 to a peak of 2.25 at time
    /// 0.5.
    /// </summary>
    public AnimationCurve IconPopCurve          = new AnimationCurve(new Keyframe(0, 1f), 
                                                                     new Keyframe(0.25f, 2f), 
                                                                     new Keyframe(0.5f, 2.25f), 
                                                                     new Keyframe(0.75f, 2f), 
                                                                     new Keyframe(15f, 1f));
    public AnimationCurve IconWiggleCurve       = new AnimationCurve();
    /// <summary>
    /// Multiplier applied by ShowIndicatorOnItem; Update then eases the scale back toward the base
    /// at IndicatorLerpSpeed.
    /// </summary>
    public float ToggleIndicatorScale           = 2f;
    public float IndicatorLerpSpeed             = 10f;

    void Start()
    {
        for (int i = 0; i < 10; ++i)
        {
            HotKeyButtons[i].Initialize(IconPopCurve);
        }

        _soulsGainedFader = SoulsGainedLabel.GetComponent<RNRSpriteFader>();

        // Captured once so later resizes always have a fixed scale to return to.
        _baseIndicatorScale = HotkeyIndicator.transform.localScale;

        UpdateSoulsLabel();
        UpdateSOTIAndKeysLabel();
        SetupButtonIcons();

        // Starting fully transparent makes PopSoulGain reset its running total on the first gain.
        _soulsGainedFader.SetAlpha(0f);
    }


    /// <summary>
    /// Setup button icons based on platform
    /// </summary>
    private void SetupButtonIcons()
    {
        // The standalone sprite names and scale are the ones applied to both button icons.
        string SLOT_A_ICON = StandaloneSlotASprite;
        string SLOT_B_ICON = StandaloneSlotBSprite;
        float scale = StandaloneButtonIconScale;

        SlotAButtonIcon.transform.localScale = Vector3.one * scale;
        // The sprite index is looked up by name in the icon's own atlas.
        SlotAButtonIcon.SetSprite(SlotAButtonIcon.atlas, SlotAButtonIcon.atlas.GetIndexByName(SLOT_A_ICON));
        SlotAButtonIcon.Commit();

        SlotBButtonIcon.transform.localScale = Vector3.one * scale;
        SlotBButtonIcon.SetSprite(SlotBButtonIcon.atlas, SlotBButtonIcon.atlas.GetIndexByName(SLOT_B_ICON));
        SlotBButtonIcon.Commit();

        if (SallySoul != null)
        {
            // The Sally soul shows only when the save holds HasSallySoul and not LostSallySoul.
            SallySoul.enabled = GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.HasSallySoul) && !GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.LostSallySoul);
        }
    }


    /// <summary>
    /// Pops the icons sprite
    /// </summary>
    /// <param name="aItem">Item.</param>
    private void PopIcons(RNRInventoryItem aItem)
    {
        RNRInventory inventory = GlobalData.Player.Inventory;

        for (int i = 0; i < inventory.HotkeyItems.Length; ++i)
        {
            RNRInventoryItem hotkeyItem = inventory.HotkeyItems[i];

            // Compares by name, so every hotkey slot holding a same-named item pops.
            if (hotkeyItem.Name == aItem.Name)
            {
                HotKeyButtons[i].PopIcon();
            }
        }
    }


    /// <summary>
    /// Pops the slot A item icon.
    /// </summary>
    /// <param name="aItem">Item.</param>
    private void PopAIcon(INVUsableItem aItem)
    {
        RNRInventory inventory = GlobalData.Player.Inventory;
        // Works from the inventory's current slot A item rather than the argument; with nothing
        // equipped there is nothing to pop.
        if (inventory.SlotAItem == null) { return; }

        for (int i = 0; i < inventory.HotkeyItems.Length; ++i)
        {
            INVUsableItem hotkeyItem = inventory.HotkeyItems[i];

            if (hotkeyItem != null && inventory.SlotAItem.Name == hotkeyItem.Name)
            {
                HotKeyButtons[i].PopIcon();
                // Only the first hotkey slot holding the equipped item pops.
                break;
            }
        }
    }


    /// <summary>
    /// Pops the slot B icon.
    /// </summary>
    /// <param name="aItem">Item.</param>
    private void PopBIcon(INVUsableItem aItem)
    {
        RNRInventory inventory = GlobalData.Player.Inventory;
        if (inventory.SlotBItem == null) { return; }


        for (int i = 0; i < inventory.HotkeyItems.Length; ++i)
        {
            INVUsableItem hotkeyItem = inventory.HotkeyItems[i];

            if (hotkeyItem != null && inventory.SlotBItem.Name == hotkeyItem.Name)
            {
                HotKeyButtons[i].PopIcon();
                break;
            }
        }
    }


    /// <summary>
    /// Updates the hotkey icons.
    /// </summary>
	public void UpdateHotkeyIcons()
    {
        for (int i = 0; i < HotKeyButtons.Length; i++)
        {
            // Indexes the inventory's HotkeyItems by the button index, so that array must be at
            // least as long as HotKeyButtons.
            UpdateHotkeyIcon(i, GlobalData.Player.Inventory.HotkeyItems[i]);
        }
    }


    /// <summary>
    /// Updates the hotkey icon.
    /// </summary>
    public void UpdateHotkeyIcon(int aHotkeyIndex, INVUsableItem aItem)
    {
        RNRHotkeyButton button = HotKeyButtons[aHotkeyIndex];
        // An empty name counts as no item, so the button's icon is hidden.
        if (aItem != null && aItem.Name != System.String.Empty)
        {
            button.SetIcon(aItem);
        }
        else
        {
            button.HideIcon();
        }
    }


    /// <summary>
    /// Updates the key &amp; SOTI label
    /// </summary>
    public void UpdateSOTIAndKeysLabel()
    {
        // With no player yet, the labels keep their previous text.
        if (GlobalData.Player == null) { return; }

        KeysLabel.text = GlobalData.Player.Inventory.KeyCount.ToString();
        KeysLabel.Commit();

        SOTILabel.text = GlobalData.Player.Inventory.SoulOfTheInnocentCount.ToString();
        SOTILabel.Commit();

        // Set label and icon positions based on text size
        float textY = KeysLabel.transform.localPosition.y;
        // The keys label is pinned at -StartSOTIKeySoulOffset with z -1; everything else is placed
        // relative to it after the text is committed, so the measured widths reflect the new
        // counts.
        KeysLabel.transform.localPosition = new Vector3(-StartSOTIKeySoulOffset, textY, -1f);
        // Example: "12" with two 10-unit glyphs measures 20, so with a buffer of 5 the key icon's
        // local position is 25 units left.
        KeyIcon.transform.localPosition = Vector3.left * (GetTextWidth(KeysLabel) + LabelIconBufferSpace);
        // Uses world positions so the SOTI label lands KeySOTIBufferSpace left of the key icon.
        SOTILabel.transform.position = KeyIcon.transform.position + Vector3.left * KeySOTIBufferSpace;
        SOTIIcon.transform.localPosition = Vector3.left * (GetTextWidth(SOTILabel) + LabelIconBufferSpace);

        if (SallySoul != null)
        {
            SallySoul.enabled = GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.HasSallySoul) && !GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.LostSallySoul);
        }
    }


    /// <summary>
    /// Sets the slot A icon.
    /// </summary>
    /// <param name="aItem">Item.</param>
    public void SetSlotAIcon(INVUsableItem aItem)
    {
        if (aItem != null)
        {
            SlotAIcon.enabled = true;
            // The sprite is found in the shared GUI atlas by the icon name the item reports.
            SlotAIcon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName(aItem.GetGUIIcon()));
            SlotAIcon.Commit();
        }
        else
        {
            // A null item only disables the sprite; the previously assigned sprite stays set.
            SlotAIcon.enabled = false;
        }
    }

    
    /// <summary>
    /// Sets the slot B icon.
    /// </summary>
    /// <param name="aItem">Item.</param>
    public void SetSlotBIcon(INVUsableItem aItem)
    {
        if (aItem != null)
        {
            SlotBIcon.enabled = true;
            SlotBIcon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName(aItem.GetGUIIcon()));
            SlotBIcon.Commit();
        }
        else
        {
            SlotBIcon.enabled = false;
        }
    }

    /// <summary>
    /// Refreshes the hotkey icons that hold the item.
    /// </summary>
    /// <param name="aItem">Item.</param>
    public void UpdateItemCounts(RNRInventoryItem aItem)
    {
        for (int i = 0; i < GlobalData.Player.Inventory.HotkeyItems.Length; ++i)
        {
            INVUsableItem hotkeyItem = GlobalData.Player.Inventory.HotkeyItems[i];
            // Reference equality, unlike the name checks used for popping, so only slots holding
            // this exact instance are refreshed.
            if (hotkeyItem == aItem)
            {
                HotKeyButtons[i].SetIcon(hotkeyItem);
            }
        }
    }


    public void UpdateHotkeyItemCounts()
    {
    }


    /// <summary>
    /// Sets the indicator position.
    /// </summary>
    /// <param name="aPositon">A positon.</param>
    public void SetIndicatorPosition(Vector3 aPositon)
    {
        // The indicator sits one unit lower on z than the target position.
        HotkeyIndicator.transform.position = aPositon - Vector3.forward;
        HotkeyIndicator.SetActive(true);

        // Resetting to the base scale means a plain move shows no pop.
        HotkeyIndicator.transform.localScale = _baseIndicatorScale;
    }


    /// <summary>
    /// Shows the indicator.
    /// </summary>
    /// <param name="aIndex">A index.</param>
    public void ShowIndicatorOnItem(int aIndex)
    {
        SetIndicatorPosition(HotKeyButtons[aIndex].transform.position);

        // Enlarging after the move makes Update shrink it back to the base scale, which gives the
        // chosen slot a pop.
        HotkeyIndicator.transform.localScale = _baseIndicatorScale * ToggleIndicatorScale;
    }

    /// <summary>
    /// Hides the indicator.
    /// </summary>
    public void HideIndicator()
    {
        HotkeyIndicator.SetActive(false);
    }

    /// <summary>
    /// Sets the soul count.
    /// </summary>
    public void SetSoulCount()
    {
        // Jumps the shown count straight to the inventory value, so Update has no gap left to
        // animate.
        _soulCount = GlobalData.Player.Inventory.SoulCount;
        UpdateSoulsLabel();
    }


    /// <summary>
    /// Pops the soul gain.
    /// </summary>
    /// <param name="aAmount">A amount.</param>
    public void PopSoulGain(int aAmount)
    {
        // The total resets only when no gain is pending and the popup is fully hidden and not
        // fading; gains arriving while it shows add up, so +5 then +3 shows "+8".
        if (!_wereSoulsGained && Mathf.Approximately(_soulsGainedFader.Alpha, 0f) && !_soulsGainedFader.IsFading)
        {
            _soulsGainedDisplay = 0;
        }

        _soulsGainedDisplay += aAmount;
        _wereSoulsGained = true;
    }

    void Update()
    {
        if (HotkeyIndicator.activeSelf)
        {
            // The lerp factor is deltaTime times speed: with speed 10 at 60 fps, each frame closes
            // about a sixth of the remaining gap.
            HotkeyIndicator.transform.localScale = Vector3.Lerp(HotkeyIndicator.transform.localScale, _baseIndicatorScale, Time.deltaTime * IndicatorLerpSpeed);
        }

        if (GlobalData.Player != null && _soulCount != GlobalData.Player.Inventory.SoulCount)
        {
            int change = GlobalData.Player.Inventory.SoulCount - _soulCount;

            // The wait shrinks as the gap grows: with interval 0.1 and a gap of 50, a step is due
            // after 0.002 seconds, so in practice every frame.
            if (_soulChangeTimer > SoulChangeInterval / Mathf.Abs(change))
            {
                // With the default percent of 0.1, a gap of +50 steps by 5 and a gap of +5 steps
                // by 1 (1.1 truncated); a negative gap always yields 1.1, so decreases step down
                // one at a time. Positive steps then never exceed the gap, so the count lands
                // exactly on the target.
                float soulChange = Mathf.Max(change * SoulChangePercent, 1.1f);

                if (change > 0)
                {
                    _soulCount += (int)soulChange;
                }
                else
                {
                    _soulCount -= (int)soulChange;
                }

                UpdateSoulsLabel();

                _soulChangeTimer = 0f;

                if (_soulCount == GlobalData.Player.Inventory.SoulCount)
                {
                    // Flashes the label once the shown count reaches the inventory value.
                    SoulsLabel.SendMessage("FlashHit");
                }
            }

            _soulChangeTimer += GameTimer.DeltaTimeUnscaled;
        }
        else
        {
            // Resetting while in sync makes the first step of the next change wait a full
            // interval.
            _soulChangeTimer = 0f;
        }

        if (Mathf.Approximately(_soulsGainedFader.Alpha, 1f))
        {
            // The popup timer runs only while the label is fully opaque; once it passes
            // SoulsGainedPopupLength, the fade-out starts and the rest of this frame's work is
            // skipped.
            if (_soulsGainedTimer > SoulsGainedPopupLength)
            {
                _soulsGainedFader.FadeSpriteOut();
                return;
            }
            else
            {
                _soulsGainedTimer += Time.deltaTime;
            }
        }

        // Hides the Sally soul as soon as LostSallySoul appears in the save during play.
        if (SallySoul != null && SallySoul.enabled && GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(RNRSaveStrings.LostSallySoul))
        {
            SallySoul.enabled = false;
        }
    }

    void FixedUpdate()
    {
        if (_wereSoulsGained)
        {
            // Any number of PopSoulGain calls between fixed steps show as a single refresh, and
            // the popup timer restarts at full alpha.
            SoulsGainedLabel.text = "+" + UnityHelper.GetNumberFormattedString(_soulsGainedDisplay);
            SoulsGainedLabel.Commit();
            _soulsGainedFader.SetAlpha(1);
            _soulsGainedTimer = 0f;

            _wereSoulsGained = false;
        }
    }

    public void UpdateSoulsLabel()
    {
        string numberString = UnityHelper.GetNumberFormattedString(_soulCount);
        // An empty formatted string is shown as "0".
        if (numberString == System.String.Empty)
        {
            numberString = "0";
        }

        SoulsLabel.text = numberString;
        SoulsLabel.Commit();

        // Set label and icon positions based on text size
        float textY = KeysLabel.transform.localPosition.y;
        SoulsIcon.transform.localPosition = new Vector3(StartSOTIKeySoulOffset, textY, -1f);
        SoulsLabel.transform.localPosition = Vector3.right * LabelIconBufferSpace;
    }

    private float GetTextWidth(exSpriteFont aFont)
    {
        float width = 0f;
        // Width is the sum of each character's rect from the font, so it tracks the glyphs
        // actually committed.
        for (int i = 0; i < aFont.text.Length; ++i)
        {
            width += aFont.GetCharRect(i).width;
        }

        return width;
    }
}
