/*
 * Draws the player's health and mana as vertical fills whose heights follow the count of units:
 * the first unit is 9 tall and each later one 6. InitializeHealthBar sizes the frame from
 * MaxHealth and hard-sets both fills. UpdateHealthBar and UpdateManaBar only store a target
 * height, and Update grows each fill toward its target in steps spaced FillInterval apart. Passing
 * damage info to UpdateHealthBar snaps the health fill to its target at once, while the HardSet
 * methods set fill and target together, skipping the animation.
 */
using UnityEngine;

/// <summary>
/// Shows player health and mana bar UI
/// </summary>
public class RNRPlayerVitalBar : MonoBehaviour
{
    public exSpriteBorder Overlay               = null;
    public exSprite Background                  = null;
    public exClipping HealthFill                = null;
    public exClipping ManaFill                  = null;
    public RNRSpriteEffects BarEffects          = null;

    public RNRVitalBarFlash HealthFlash         = null;
    public RNRVitalBarFlash ManaFlash           = null;

    public float FillOffset                     = 100f;
    public float OverlayPadding                 = 82f;
    public float BackgroundPadding              = 15f;
    public float FillInterval                   = 0.05f;
    public Color ManaFlashScreen                = Color.white;
    public Color HealthFlashScreen              = Color.white;
    public Color BarFlashScreen                 = Color.white;

    /// <summary>
    /// Time since the last fill step, reset on each step.
    /// </summary>
    float _healthFillTimer                      = 0f;
    float _manaFillTimer                        = 0f;

    /// <summary>
    /// Target fill heights, stored by UpdateHealthBar, UpdateManaBar and the HardSet methods.
    /// </summary>
    float _healthHeight                         = 0f;
    float _manaHeight                           = 0f;


    /// <summary>
    /// Initializes the health bar.
    /// </summary>
    public void InitializeHealthBar()
    {
        int maxHealth = GlobalData.Player.MaxHealth;
        float targetHeight = 0;

        // Gives 9 + 6 × (maxHealth − 1) for any positive count and 0 for zero or less; five units
        // give 33.
        for (int i = 0; i < maxHealth; ++i)
        {
            if (i == 0)
            {
                targetHeight += 9f;
            }
            else
            {
                targetHeight += 6f;
            }
        }

        // With 33 and the default paddings, the overlay is 115 tall and the background's y scale
        // stretches it to 48 units.
        Overlay.height = (targetHeight + OverlayPadding);
        Background.scale = new Vector2(0.85f, (targetHeight + BackgroundPadding) / Background.height);
        Vector3 lpos = HealthFill.transform.localPosition;
        // Both fills move down by the bar height plus FillOffset, 133 in that example, so a taller
        // bar places them lower.
        HealthFill.transform.localPosition = new Vector3(lpos.x, -(targetHeight + FillOffset), lpos.z);
        lpos = ManaFill.transform.localPosition;
        ManaFill.transform.localPosition = new Vector3(lpos.x, -(targetHeight + FillOffset), lpos.z);

        // Hard-setting after resizing keeps the fills from animating up from their old heights.
        HardSetHealthFill();
        HardSetManaFill();
    }

    /// <summary>
    /// Updates the health bar.
    /// </summary>
    public void UpdateHealthBar()
    {
        UpdateHealthBar(null);
    }

    public void UpdateHealthBar(RNRDamageInfo aDamageInfo)
    {
        float targetHeight = 0;
        int health = GlobalData.Player.Health;

        for (int i = 0; i < health; ++i)
        {
            if (i == 0)
            {
                targetHeight += 9f;
            }
            else
            {
                targetHeight += 6f;
            }
        }

        _healthHeight = targetHeight;

        // Only a damage call snaps the fill; other calls leave Update to step it.
        if (aDamageInfo != null)
        {
            HealthFill.height = _healthHeight;
        }
    }

    /// <summary>
    /// Updates the mana bar.
    /// </summary>
    public void UpdateManaBar()
    {
        float targetHeight = 0;
        int mana = GlobalData.Player.Mana;

        for (int i = 0; i < mana; ++i)
        {
            if (i == 0)
            {
                targetHeight += 9f;
            }
            else
            {
                targetHeight += 6f;
            }
        }

        _manaHeight = targetHeight;
    }

    /// <summary>
    /// Flashs the HP bar.
    /// </summary>
    /// <param name="aDamageInfo">A damage.</param>
    public void FlashHPBar(RNRDamageInfo aDamageInfo)
    {
        // The flash is skipped while the HUD is hidden.
        if (GlobalData.UIManager.IsHUDActive)
        {
            HealthFlash.FlashHPBar(aDamageInfo);
        }
    }

    /// <summary>
    /// Flashs the mana bar.
    /// </summary>
    public void FlashManaBar()
    {
        if (GlobalData.UIManager.IsHUDActive)
        {
            ManaFlash.FlashManaBar();
        }
    }

	void Update()
    {
        UpdateHealthFill();
        UpdateManaFill();
	}

    /// <summary>
    /// Updates the inner health fill.
    /// </summary>
    private void UpdateHealthFill()
    {
        if (HealthFill.height == _healthHeight)
        {
            return;
        }

        // Steps of 9 from empty and 6 afterwards match the target formula, so the fill passes
        // through 9, 15, 21 and hits the target height exactly, which the equality check above
        // relies on.
        if (_healthFillTimer >= FillInterval) 
        {
            // Top pixel of 9
            if (HealthFill.height <= 0)
            {
                HealthFill.height += 9;
            }
            // Top 6 of other pixels
            else
            {
                HealthFill.height += 6;
            }

            _healthFillTimer = 0f;
            // Returning skips the timer increment, so the timer restarts from zero on the step
            // frame.
            return;
        }
        
        _healthFillTimer += Time.deltaTime;
    }

    /// <summary>
    /// Updates the inner mana fill.
    /// </summary>
    private void UpdateManaFill()
    {
        if (ManaFill.height == _manaHeight)
        {
            return;
        }

        // Mana steps the same way as health, except its timer must pass FillInterval strictly.
        if (_manaFillTimer > FillInterval)
        {
            // Top pixel of 9
            if (ManaFill.height <= 0)
            {
                ManaFill.height += 9;
            }
            // Top 6 of other pixels
            else
            {
                ManaFill.height += 6;
            }
            _manaFillTimer = 0f;
            return;
        }
        
        _manaFillTimer += Time.deltaTime;
    }


    public void ResizeVitalBar()
    {
        InitializeHealthBar();
        // Re-initializing picks up a new MaxHealth, then the whole bar flashes with white and
        // BarFlashScreen.
        BarEffects.FlashColors(Color.white, BarFlashScreen);
    }

    /// <summary>
    /// Hards the set the health to match player
    /// </summary>
    public void HardSetHealthFill()
    {
        // Sets both the fill height and _healthHeight, like HardSetManaFill.
        int health = GlobalData.Player.Health;
        float targetHeight = 0;

        for (int i = 0; i < health; ++i)
        {
            if (i == 0)
            {
                targetHeight += 9f;
            }
            else
            {
                targetHeight += 6f;
            }
        }

        HealthFill.height = targetHeight;
        _healthHeight = targetHeight;
    }

    /// <summary>
    /// Hards the set the mana to match player
    /// </summary>
    public void HardSetManaFill()
    {
        int mana = GlobalData.Player.Mana;
        float targetHeight = 0;

        for (int i = 0; i < mana; ++i)
        {
            if (i == 0)
            {
                targetHeight += 9f;
            }
            else
            {
                targetHeight += 6f;
            }
        }

        ManaFill.height = targetHeight;
        _manaHeight = targetHeight;

    }
}
