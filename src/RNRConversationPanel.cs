/*
 * Runs a conversation as a menu panel, and SetConveration must supply the RNRConversation before
 * the panel initializes, since InitializePanel reads its first section and then steps into it. On
 * open, the two portraits slide in from the sides and the dialogue background rises from below.
 * Update drives this with an unscaled timer, and input stays off and the talk arrow hidden until
 * it settles. HandleCustomInput then reveals the section's wrapped text one character at a time,
 * and CompleteTextReveal turns the section's non-None options into linked, stacked menu items.
 * Picking an option or cancelling advances through the sections, opens a shop, or starts the
 * reverse slide that ends in ClosePanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RNRConversationPanel : RNRMenuPanel
{
    /// <summary>
    /// Local position of the last shown option; CompleteTextReveal stacks the earlier ones above
    /// it, MenuItemOffset apart. The Vector2 value gets z = 0.
    /// </summary>
    public Vector3 MenuItemStartOffset = new Vector2(250, -100);
    /// <summary>
    /// Talk arrow local positions for a left or right speaker; the right one is used with the arrow
    /// mirrored on x.
    /// </summary>
    public Vector3 LeftArrowPosition = new Vector3(-350, -30, 0);
    public Vector3 RightArrowPosition = new Vector3(350, -30, 0);
    public float MenuItemOffset = 50;

    /// <summary>
    /// Open timing in unscaled seconds: input is enabled once _animTimer passes the larger of
    /// PortraitAnimLength + PortraitActiveDelay and PanelAnimLength.
    /// </summary>
    public float PortraitAnimLength = 1;
    public float PortraitActiveDelay = 0.1f;
    public float PanelAnimLength = 1;
    /// <summary>
    /// Distances the portraits start left and right of their resting spots, and the background
    /// below its resting spot; the close animation returns them there.
    /// </summary>
    public float LeftPortraitOffset = 300;
    public float RightPotraitOffset = 300;
    public float PanelOffset = 300;
    /// <summary>
    /// Length in unscaled seconds of the close slide; _animTimer counts down from it and the panel
    /// closes once it drops below zero.
    /// </summary>
    public float PanelCloseDelay = 1;
    public AnimationCurve PortraitFadeIn = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
    public AnimationCurve PortraitFadeOut = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
    /// <summary>
    /// Resting local positions captured in InitializePanel before the elements are moved off to
    /// their Begin positions; every Begin and End property derives from these.
    /// </summary>
    private Vector3 _leftPotraitStart = Vector3.zero;
    private Vector3 _rightPotraitStart = Vector3.zero;
    private Vector3 _panelStart = Vector3.zero;
    /// <summary>
    /// True while the opening or closing slide runs; user input and the talk arrow stay off until
    /// it clears.
    /// </summary>
    private bool _isAnimating = true;
    /// <summary>
    /// +1 while opening, when the timer counts up from 0, and -1 while closing, when it counts down
    /// from PanelCloseDelay.
    /// </summary>
    private int _animationDirection = 1;
    private float _animTimer;
    public RNRConversationInfo ConvoInfo;
    public RNRSpriteFontLayout TextLayout;
    public Transform Pointer;
    public exSprite TalkArrow;
    public RNRConversationPortrait LeftPortrait;
    public RNRConversationPortrait RightPotrait;
    public Transform DialogueBackground;
    public AudioSource CharRevealSource;
    public float CharRevealedVolumeMultiply = 1.0f;

    private RNRConversation _conversation;
    private RNRDialogueSection _currentSection;
    /// <summary>
    /// Full word-wrapped text of the current section; the reveal shows growing prefixes of it.
    /// </summary>
    private string _currentDialogueText = string.Empty;
    /// <summary>
    /// Accumulates reveal progress; each whole unit shows one more character.
    /// </summary>
    private float _textRevealTimer;
    /// <summary>
    /// Set once the current section's item has been handed out, so the prompt's callback into
    /// AdvanceNextSection moves on instead of granting again; cleared for each new section.
    /// </summary>
    private bool _itemGiven = false;
    public float TextRevealSpeed = 1;

    public RNRMenuItem Option1;
    public RNRMenuItem Option2;
    public RNRMenuItem Option3;

    public bool IsTextRevealed
    {
        // Counts as revealed when the layout's text equals the full section text, so it is also
        // true when both are empty.
        get { return TextLayout.Text == _currentDialogueText; }
    }

    public Vector3 LeftPortraitBegin
    {
        get { return _leftPotraitStart + Vector3.left * LeftPortraitOffset; }
    }

    public Vector3 LeftPotraitEnd
    {
        get { return _leftPotraitStart; }
    }

    public Vector3 RightPotraitBegin
    {
        get { return _rightPotraitStart + Vector3.right * RightPotraitOffset; }
    }

    public Vector3 RightPotraitEnd
    {
        get { return _rightPotraitStart; }
    }

    public Vector3 PanelBegin
    {
        get { return _panelStart + Vector3.down * PanelOffset; }
    }

    public Vector3 PanelEnd
    {
        get { return _panelStart; }
    }

    /// <summary>
    /// Requires SetConveration first. Hooks each existing menu item's Clicked to
    /// PerformSectionAction, then hides the items and empties MenuItems, since SetupMenuItem
    /// re-adds only the options each section uses.
    /// </summary>
    protected override void InitializePanel()
    {
        RNRGameManager.BeginFade(Color.black, RNRGameManager.Instance.ConversationFadeOpacity, false);
        foreach (RNRMenuItem lItem in MenuItems)
        {
            lItem.Clicked += PerformSectionAction;
            lItem.gameObject.SetActive(false);
        }
        MenuItems.Clear();

        // Portraits are set up from the first section here; IncrementDialogueSection below then
        // applies that same section's text, colours and images.
        RNRDialogueSection lFirstSection = _conversation.DialogueSections[0];
        LeftPortrait.Initialize(GlobalData.GetAtlasWithImage(lFirstSection.LeftPortrait), lFirstSection.LeftPortrait, PortraitFadeIn, PortraitFadeOut,
            lFirstSection.IsFlipLeft, ConvoInfo.GetSpriteOffset(lFirstSection.LeftCharacter));
        RightPotrait.Initialize(GlobalData.GetAtlasWithImage(lFirstSection.RightPortrait), lFirstSection.RightPortrait, PortraitFadeIn, PortraitFadeOut,
            lFirstSection.IsFlipRight, ConvoInfo.GetSpriteOffset(lFirstSection.RightCharacter));
        TextLayout.SpriteFont.text = string.Empty;

        Option1.gameObject.SetActive(false);
        Option2.gameObject.SetActive(false);
        Option3.gameObject.SetActive(false);
        Pointer.gameObject.SetActive(false);
        GlobalData.UIManager.HideHUD();
        TextLayout.SetText(string.Empty);

        // With _currentSection null after SetConveration, this steps to section 0.
        IncrementDialogueSection();

        _isAnimating = true;
        _animationDirection = 1;
        IsActive = false;
        IsAllowSelectionChange = false;
        // Resting positions are read before the elements are moved below, so these captures must
        // stay ahead of the offsets.
        _panelStart = DialogueBackground.localPosition;
        _leftPotraitStart = LeftPortrait.transform.localPosition;
        _rightPotraitStart = RightPotrait.transform.localPosition;
        _animTimer = 0;

        // Same values as LeftPortraitBegin, RightPotraitBegin and PanelBegin: everything starts
        // off its resting spot and Update slides it in.
        LeftPortrait.transform.localPosition = _leftPotraitStart + Vector3.left * LeftPortraitOffset;
        RightPotrait.transform.localPosition = _rightPotraitStart + Vector3.right * RightPotraitOffset;
        DialogueBackground.localPosition = _panelStart + Vector3.down * PanelOffset;
        TextLayout.SetText(string.Empty);
        TalkArrow.enabled = false;

        // Hides the portraits at alpha 0 and only enables their sprites after PortraitActiveDelay.
        StartCoroutine("DisableSpritesFor1Frame");
    }

    /// <summary>
    /// A conversation's own start sound, when set, replaces OpenSFX before the base open runs.
    /// </summary>
    public override void OpenPanel()
    {
        if (_conversation.ConversationStartSound != null)
        {
            OpenSFX = _conversation.ConversationStartSound;
        }

        base.OpenPanel();
    }

    /// <summary>
    /// Turns the portrait components off and their sprites transparent and starts the background
    /// fade-in. It then waits for unscaled time to pass PortraitActiveDelay before enabling both
    /// portrait sprites and fading in Portrait1 on each side.
    /// </summary>
    private IEnumerator DisableSpritesFor1Frame()
    {
        LeftPortrait.enabled = false;
        LeftPortrait.Portrait1.enabled = false;
        LeftPortrait.Portrait2.enabled = false;
        LeftPortrait.SetAlpha0();

        RightPotrait.enabled = false;
        RightPotrait.Portrait1.enabled = false;
        RightPotrait.Portrait2.enabled = false;
        RightPotrait.SetAlpha0();

        DialogueBackground.SendMessage("SetAlpha", (object)0.0f);
        DialogueBackground.SendMessage("FadeSpriteIn");

        float timer = 0;

        bool delayComplete = false;

        // The check comes before the timer is advanced, so the loop runs one extra frame: with a
        // delay of 0.1 and 0.05 s frames, the timer reads 0, 0.05, 0.1, 0.15 and the loop ends on
        // the fourth pass.
        while (!delayComplete)
        {
            if (timer > PortraitActiveDelay)
            {
                delayComplete = true;
            }
            
            timer += GameTimer.DeltaTimeUnscaled;

            yield return new WaitForEndOfFrame();
        }


        LeftPortrait.Portrait1.enabled = true;
        LeftPortrait.Portrait1.SendMessage("FadeSpriteIn");

        LeftPortrait.Portrait2.enabled = true;

        RightPotrait.Portrait1.enabled = true;
        RightPotrait.Portrait1.SendMessage("FadeSpriteIn");

        RightPotrait.Portrait2.enabled = true;
    }

    /// <summary>
    /// Starts the reverse animation: portraits and background fade out and input is blocked.
    /// _animTimer starts at PanelCloseDelay, so Update counts it down below zero before calling
    /// ClosePanel.
    /// </summary>
    private void BeginPanelClose()
    {
        LeftPortrait.enabled = false;
        LeftPortrait.FadeSpritesOut();
        RightPotrait.enabled = false;
        RightPotrait.FadeSpritesOut();

        DialogueBackground.SendMessage("FadeSpriteOut");

        _isAnimating = true;
        _animationDirection = -1;
        _animTimer = PanelCloseDelay;
        IsActive = false;
        IsAllowSelectionChange = false;

        DisableConversationText();
    }

    protected override void Update()
    {
        if (_isAnimating)
        {
            if (_animationDirection > 0)
            {
                // Opening ends once the timer passes the slower of the two slides;
                // PortraitAnimLength 1, PortraitActiveDelay 0.1 and PanelAnimLength 1 give 1.1
                // seconds.
                float lAnimTimer = PortraitAnimLength + PortraitActiveDelay > PanelAnimLength ? PortraitAnimLength + PortraitActiveDelay : PanelAnimLength;
                if (_animTimer > lAnimTimer)
                {
                    LeftPortrait.transform.localPosition = LeftPotraitEnd;
                    RightPotrait.transform.localPosition = RightPotraitEnd;
                    DialogueBackground.localPosition = PanelEnd;
                    _isAnimating = false;
                    IsActive = true;
                    IsAllowSelectionChange = true;

                    // The talk arrow sits on the speaking side: on the left it keeps its scale, on
                    // the right it is mirrored on x.
                    if (_currentSection.IsArrowLeft)
                    {
                        TalkArrow.transform.localPosition = LeftArrowPosition;
                        TalkArrow.scale = new Vector2(1.0f, 1.0f);
                    }
                    else
                    {
                        TalkArrow.transform.localPosition = RightArrowPosition;
                        TalkArrow.scale = new Vector2(-1.0f, 1.0f);
                    }
                }
                else
                {
                    // Parked far outside the view until the slides finish.
                    TalkArrow.transform.localPosition = new Vector3(-4000, -4000);
                }

                // The delay is added to the numerator as well, so the portraits begin part-way in:
                // with length 1 and delay 0.1, progress is 0.1/1.1 ≈ 0.09 at time 0 and reaches 1
                // at time 1.
                float lPortraitProgress = Mathf.Min((_animTimer + PortraitActiveDelay) / (PortraitAnimLength + PortraitActiveDelay), 1);
				float lPanelProgress = Mathf.Clamp01(_animTimer / PanelAnimLength);
                if (lPortraitProgress >= 0)
                {
                    LeftPortrait.transform.localPosition = LeftPortraitBegin + (LeftPotraitEnd - LeftPortraitBegin) * lPortraitProgress;
                    RightPotrait.transform.localPosition = RightPotraitBegin + (RightPotraitEnd - RightPotraitBegin) * lPortraitProgress;
                }

                DialogueBackground.localPosition = PanelBegin + (PanelEnd - PanelBegin) * lPanelProgress;
            }
            else
            {
                // Closing: the timer counts down, and ClosePanel runs on the first frame it is
                // negative.
                if (_animTimer < 0)
                {
                    ClosePanel();
                }

                // Progress falls from 1 to 0, so the Begin-to-End interpolation used for opening
                // moves everything back to its Begin position.
                float lProgress = Mathf.Clamp01(_animTimer / PanelCloseDelay);

                LeftPortrait.transform.localPosition = LeftPortraitBegin + (LeftPotraitEnd - LeftPortraitBegin) * lProgress;
                RightPotrait.transform.localPosition = RightPotraitBegin + (RightPotraitEnd - RightPotraitBegin) * lProgress;
                DialogueBackground.localPosition = PanelBegin + (PanelEnd - PanelBegin) * lProgress;
            }

            // Unscaled time keeps the slides running whatever the game's time scale is; the
            // direction sign makes the timer count up or down.
            _animTimer += GameTimer.DeltaTimeUnscaled * _animationDirection;

            // The talk arrow is shown only while nothing is animating.
            if (TalkArrow.enabled)
            {
                TalkArrow.enabled = false;
            }
        }
        else
        {
            if (!TalkArrow.enabled)
            {
                TalkArrow.enabled = true;
            }

        }


        base.Update();
    }

    /// <summary>
    /// Handler for each option's Clicked: the clicked item's slot, Option1 to Option3, picks the
    /// action at the same index in the section's Options. Continue and Talk both advance, Shop
    /// opens a shop and Leave starts closing; the other actions do nothing here.
    /// </summary>
    private void PerformSectionAction(RNRMenuItem aItem)
    {
        EventsDelegatesAndEnums.DialogueAction lAction = EventsDelegatesAndEnums.DialogueAction.None;

        if (aItem == Option1)
        {
            lAction = _currentSection.Options[0];
        }
        else if (aItem == Option2)
        {
            lAction = _currentSection.Options[1];
        }
        else if (aItem == Option3)
        {
            lAction = _currentSection.Options[2];
        }

        switch (lAction)
        {
            case EventsDelegatesAndEnums.DialogueAction.None:
                break;
            case EventsDelegatesAndEnums.DialogueAction.Continue:
                AdvanceNextSection();
                break;
            case EventsDelegatesAndEnums.DialogueAction.Shop:
                OpenShop();
                break;
            case EventsDelegatesAndEnums.DialogueAction.Talk:
                AdvanceNextSection();
                break;
            case EventsDelegatesAndEnums.DialogueAction.Leave:
                BeginPanelClose();
                break;
            case EventsDelegatesAndEnums.DialogueAction.Yes:
                break;
            case EventsDelegatesAndEnums.DialogueAction.No:
                break;
            case EventsDelegatesAndEnums.DialogueAction.Horrible1:
                break;
            case EventsDelegatesAndEnums.DialogueAction.Horrible2:
                break;
            case EventsDelegatesAndEnums.DialogueAction.Horrible3:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Conversation text is hidden before the merchant check, so a missing merchant leaves it
    /// hidden after the error is logged. A Wizard merchant opens the upgrade panel; any other type
    /// opens the item shop for that merchant.
    /// </summary>
    private void OpenShop()
    {
        DisableConversationText();

        if (_conversation.Merchant == null)
        {
            Debug.LogError("Conversation has no merchant!  Make sure the parent object of the conversation has a merchant attached");
            return;
        }

        if (_conversation.Merchant.MerchantType == EventsDelegatesAndEnums.MerchantType.Wizard)
        {
            OpenUpgradeShop();
        }
        else
        {
            OpenItemShop(_conversation.Merchant);
        }
    }

    private void OpenItemShop(RNRMerchant aMerchant)
    {
        RNRGameManager.OpenShopPanel(aMerchant, true);
    }

    private void OpenUpgradeShop()
    {
        RNRGameManager.OpenUpgradePanel();
    }

    /// <summary>
    /// Hides the text, all three options and the selection pointer; EnableConversationText brings
    /// them back, showing only the options whose action is not None.
    /// </summary>
    private void DisableConversationText()
    {
        TextLayout.gameObject.SetActive(false);
        Option1.gameObject.SetActive(false);
        Option2.gameObject.SetActive(false);
        Option3.gameObject.SetActive(false);
        SelectionPointer.gameObject.SetActive(false);
        TalkArrow.transform.position = RightArrowPosition;
    }

    public void EnableConversationText()
    {
        TextLayout.gameObject.SetActive(true);
        SelectionPointer.gameObject.SetActive(true);
        if (_currentSection.Options[0] != EventsDelegatesAndEnums.DialogueAction.None)
        {
            Option1.gameObject.SetActive(true);
        }
        if (_currentSection.Options[1] != EventsDelegatesAndEnums.DialogueAction.None)
        {
            Option2.gameObject.SetActive(true);
        }
        if (_currentSection.Options[2] != EventsDelegatesAndEnums.DialogueAction.None)
        {
            Option3.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Must run before the panel initializes. Clearing _currentSection makes the next
    /// IncrementDialogueSection start at section 0.
    /// </summary>
    public void SetConveration(RNRConversation aConversation)
    {
        _conversation = aConversation;
        _currentSection = null;
        _textRevealTimer = 0;
    }

    /// <summary>
    /// The first confirm press finishes the text reveal and shows the options; only a press with
    /// the text already shown goes to the base menu handling.
    /// </summary>
    public override void OnMenuConfirm()
    {
        if (IsTextRevealed)
        {
            base.OnMenuConfirm();
        }
        else
        {
            CompleteTextReveal();
        }
    }

    /// <summary>
    /// With the text shown, cancel leaves the conversation when any option in the section is Leave,
    /// and otherwise advances as Continue would. While the text is still revealing, it just
    /// completes the reveal.
    /// </summary>
    public override void OnMenuCancel()
    {
        if (IsTextRevealed)
        {
            if (_currentSection.Options[0] == EventsDelegatesAndEnums.DialogueAction.Leave
                || _currentSection.Options[1] == EventsDelegatesAndEnums.DialogueAction.Leave
                || _currentSection.Options[2] == EventsDelegatesAndEnums.DialogueAction.Leave)
            {
                BeginPanelClose();
            }
            else
            {
                AdvanceNextSection();
            }
        }
        else
        {
            CompleteTextReveal();
        }
    }

    /// <summary>
    /// The reveal runs only when the panel is settled and accepting input. A confirm press shows
    /// everything at once; otherwise the timer grows by unscaled delta times TextRevealSpeed times
    /// the saved text speed.
    /// </summary>
    public override void HandleCustomInput()
    {
        if (IsActive && IsAllowSelectionChange && !_isAnimating)
        {
            if (!IsTextRevealed)
            {
                if (RNRInputHandler.GetMenuConfirmButtonDown())
                {
                    CompleteTextReveal();
                }
                else
                {
                    _textRevealTimer += GameTimer.DeltaTimeUnscaled * TextRevealSpeed * RNRSaveDataHandler.GetTextSpeed();

                    // At most one character is added per frame, since only one unit is taken off.
                    // With a rate of 30 per second at 60 frames per second the timer gains 0.5 a
                    // frame, so a character appears every second frame.
                    if (_textRevealTimer >= 1)
                    {
                        _textRevealTimer -= 1;
                        // The next prefix is one character longer than what is shown, capped at
                        // the full text length.
                        int lSubStringLength = Mathf.Clamp(TextLayout.Text.Length + 1, 1, _currentDialogueText.Length);
                        string lSubString = string.Empty;
                        for (int i = 0; i < lSubStringLength; i++)
                        {
                            lSubString += _currentDialogueText[i];
                        }

                        TextLayout.SpriteFont.text = lSubString;
                        // Reaching the full length triggers the same completion as a confirm
                        // press, which builds the options.
                        if (lSubStringLength >= _currentDialogueText.Length)
                        {
                            CompleteTextReveal();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the full text, then builds the option list. SetupMenuItem labels each non-None option
    /// in slot order and appends it to MenuItems, so the shown items keep slot order with the gaps
    /// closed up.
    /// </summary>
    private void CompleteTextReveal()
    {
        TextLayout.SpriteFont.text = _currentDialogueText;

        List<RNRMenuItem> lMenuItems = new List<RNRMenuItem>();

        EventsDelegatesAndEnums.DialogueAction lChoice = _currentSection.Options[0];

        if (lChoice != EventsDelegatesAndEnums.DialogueAction.None)
        {
            SetupMenuItem(Option1, lChoice);
            lMenuItems.Add(Option1);
        }

        lChoice = _currentSection.Options[1];

         if (lChoice != EventsDelegatesAndEnums.DialogueAction.None)
        {
            SetupMenuItem(Option2, lChoice);
            lMenuItems.Add(Option2);
        }

         lChoice = _currentSection.Options[2];

        if (lChoice != EventsDelegatesAndEnums.DialogueAction.None)
        {
            SetupMenuItem(Option3, lChoice);
            lMenuItems.Add(Option3);
        }


        // With two or more options, up and down navigation wraps around: for three items, the
        // first one's up is the third and the third one's down is the first.
        if (lMenuItems.Count > 1)
        {
            int lUpIndex = lMenuItems.Count - 1;
            int lDownIndex = 1;

            for (int i = 0; i < lMenuItems.Count; i++)
            {
                RNRMenuItem lItem = lMenuItems[i];
                lItem.SelectUpItem = lMenuItems[lUpIndex];
                lItem.SelectDownItem = lMenuItems[lDownIndex];
                lUpIndex = (lUpIndex + 1) % lMenuItems.Count;
                lDownIndex = (lDownIndex + 1) % lMenuItems.Count;
            }
        }
        
        // Items stack upward so the last one sits at MenuItemStartOffset. With three items, an
        // offset of 50 and a start y of -100, they land at y 0, -50 and -100, each with z reduced
        // by 1.
        Vector3 lStart = MenuItemStartOffset + Vector3.up * MenuItemOffset * (MenuItems.Count - 1);
        for (int i = 0; i < MenuItems.Count; i++)
        {
            int lIndex = (i + 1) % MenuItems.Count;
            int lIndex2 = i - 1;
            if (lIndex2 < 0)
            {
                lIndex2 = MenuItems.Count - 1;
            }

            RNRMenuItem lItem = MenuItems[i];
            RNRMenuItem lItem2 = MenuItems[lIndex2];
            RNRMenuItem lItem3 = MenuItems[lIndex];

            // A single item would be its own neighbour; those links are skipped, leaving the nulls
            // SetupMenuItem set.
            if (lItem != lItem2)
            {
                lItem.SelectUpItem = lItem2;
            }
            if (lItem != lItem3)
            {
                lItem.SelectDownItem = lItem3;
            }

            lItem.transform.localPosition = lStart - Vector3.up * i * MenuItemOffset - Vector3.forward;
        }

		Pointer.gameObject.SetActive(true);
		_textRevealTimer = 0;
		// The reveal sound started by IncrementDialogueSection stops once the text is complete.
		if (CharRevealSource != null)
		{
			CharRevealSource.Stop();
		}

        // The first shown option is selected; Option1 is used only when no option is shown.
        SelectMenuItem(lMenuItems.Count > 0 ? lMenuItems[0] : Option1);
    }

    /// <summary>
    /// Moves past the current section, handing out its rewards first. An item reward adds the item
    /// and opens a prompt with its icon and tooltip, naming this object and AdvanceNextSection as
    /// the callback, then returns; the section only changes when that callback comes back with
    /// _itemGiven set.
    /// </summary>
    public void AdvanceNextSection()
    {
        // SOTI is granted on the first call for the section only, not on the second call that the
        // item prompt makes.
        if (_currentSection.IsGiveSOTI && !_itemGiven)
        {
            GlobalData.Player.Inventory.GainSOTI(1);
        }

        if (_currentSection.IsGiveItem && !_itemGiven)
        {
            RNRInventoryItem lItem = GlobalData.Player.Inventory.AddItem(_currentSection.ItemToGive, _currentSection.ItemCount, false);
            RNRGameManager.OpenDialogPrompt(lItem.GetGUIIcon(), lItem.NewItemTooltip, gameObject, "AdvanceNextSection");
            _itemGiven = true;
        }
        else
        {
            IncrementDialogueSection();
        }
    }

    /// <summary>
    /// Labels the item with the localized text for the action, or empty text for None, commits the
    /// sprite font and shows the item. It then clears the item's navigation links and appends it to
    /// MenuItems, so CompleteTextReveal relinks from a clean state.
    /// </summary>
    private void SetupMenuItem(RNRMenuItem aItem, EventsDelegatesAndEnums.DialogueAction aAction)
    {
        string lString = string.Empty;

        switch (aAction)
        {
            case EventsDelegatesAndEnums.DialogueAction.None:
                break;
            case EventsDelegatesAndEnums.DialogueAction.Continue:
                lString = GlobalData.GetLocalizedString("MENU_DIALOGUE_CONTINUE");
                break;
            case EventsDelegatesAndEnums.DialogueAction.Shop:
                lString = GlobalData.GetLocalizedString("MENU_DIALOGUE_SHOP");
                break;
            case EventsDelegatesAndEnums.DialogueAction.Talk:
                lString = GlobalData.GetLocalizedString("MENU_DIALOGUE_TALK");
                break;
            case EventsDelegatesAndEnums.DialogueAction.Leave:
                lString = GlobalData.GetLocalizedString("MENU_DIALOGUE_LEAVE");
                break;
            case EventsDelegatesAndEnums.DialogueAction.Yes:
                lString = GlobalData.GetLocalizedString("MENU_DIALOGUE_YES");
                break;
            case EventsDelegatesAndEnums.DialogueAction.No:
                lString = GlobalData.GetLocalizedString("MENU_DIALOGUE_NO");
                break;
            case EventsDelegatesAndEnums.DialogueAction.Horrible1:
                lString = GlobalData.GetLocalizedString("MENU_DIALOGUE_HORRIBLE1");
                break;
            case EventsDelegatesAndEnums.DialogueAction.Horrible2:
                lString = GlobalData.GetLocalizedString("MENU_DIALOGUE_HORRIBLE2");
                break;
            case EventsDelegatesAndEnums.DialogueAction.Horrible3:
                lString = GlobalData.GetLocalizedString("MENU_DIALOGUE_HORRIBLE3");
                break;
            default:
                break;
        }

        aItem.SpriteFont.text = lString;
        aItem.SpriteFont.Commit();
        aItem.gameObject.SetActive(true);
        aItem.SelectDownItem = null;
        aItem.SelectUpItem = null;
        MenuItems.Add(aItem);
    }

    /// <summary>
    /// Steps to the section after the current one in DialogueSections, found by IndexOf; stepping
    /// past the last section closes the panel. Either way the shown text, options, selection and
    /// reveal timer are reset, so the next reveal starts from nothing.
    /// </summary>
    private void IncrementDialogueSection()
    {
        _itemGiven = false;

        int lIndex = -1;
        if (_currentSection != null)
        {
            lIndex = _conversation.DialogueSections.IndexOf(_currentSection);
        }
        lIndex++;

        if (lIndex >= _conversation.DialogueSections.Count)
        {
            ClosePanel();
        }
        else
        {
            _currentSection = _conversation.DialogueSections[lIndex];


            // Text is localized and word-wrapped once here, and the reveal slices this string, so
            // the wrapping stays fixed while characters appear.
            _currentDialogueText = TextLayout.GetWordWrappedText(GlobalData.GetLocalizedString(_currentSection.TextID));


            TextLayout.SpriteFont.tracking = _currentSection.Tracking;
            TextLayout.SpriteFont.lineSpacing = _currentSection.LineSpacing;

            // Text colours come from the speaking character, chosen by the arrow side; an unknown
            // character falls back to a new default RNRCharacterInfo.
            RNRCharacterInfo lInfo = ConvoInfo.GetCharacterInfo(_currentSection.IsArrowLeft ? _currentSection.LeftCharacter : _currentSection.RightCharacter);
            if (lInfo == null)
            {
                lInfo = new RNRCharacterInfo();
            }
            TextLayout.renderer.material.SetColor("_Multiply", lInfo.TextMultiply);
            TextLayout.renderer.material.SetColor("_Screen", lInfo.TextScreen);
            RNRHelper.AddMaterialDestructor(TextLayout.gameObject);

            if (_currentSection.IsArrowLeft)
            {
                TalkArrow.transform.localPosition = LeftArrowPosition;
                TalkArrow.scale = new Vector2(1.0f, 1.0f);
            }
            else
            {
                TalkArrow.transform.localPosition = RightArrowPosition;
                TalkArrow.scale = new Vector2(-1.0f, 1.0f);
            }

            LeftPortrait.SetPortraitImage(GlobalData.GetAtlasWithImage(_currentSection.LeftPortrait), _currentSection.LeftPortrait, _currentSection.IsFlipLeft, ConvoInfo.GetSpriteOffset(_currentSection.LeftCharacter));
            RightPotrait.SetPortraitImage(GlobalData.GetAtlasWithImage(_currentSection.RightPortrait), _currentSection.RightPortrait, _currentSection.IsFlipRight, ConvoInfo.GetSpriteOffset(_currentSection.RightCharacter));

            if (_currentSection.EmoteClip != null)
            {
                _soundFX.PlaySFX(_currentSection.EmoteClip);
            }
        }
        
        TextLayout.SetText(string.Empty);
        Pointer.gameObject.SetActive(false);
        _textRevealTimer = 0;
        Option1.gameObject.SetActive(false);
        Option2.gameObject.SetActive(false);
        Option3.gameObject.SetActive(false);
        MenuItems.Clear();
        SelectedItem = null;
        // The reveal sound plays only if the source exists and is enabled, at
        // CharRevealedVolumeMultiply times the saved SFX volume.
        if (CharRevealSource != null && CharRevealSource.enabled)
        {
            CharRevealSource.volume = CharRevealedVolumeMultiply * RNRSaveDataHandler.GetSFXVolume();
            CharRevealSource.Play();
        }
    }

    /// <summary>
    /// Fades the screen overlay to zero opacity and restores the HUD only when the conversation
    /// asks for it. A paused AnimatorTimeline is resumed before the base close.
    /// </summary>
    public override void ClosePanel()
    {
        RNRGameManager.BeginFade(Color.black, 0, true);
        if (_conversation.IsEnableHUDOnEnd)
        {
            GlobalData.UIManager.ShowHUD();
        }

        if (AnimatorTimeline.isPaused)
        {
            AnimatorTimeline.Resume();
        }
        base.ClosePanel();
    }

    /// <summary>
    /// Editor markers: a magenta sphere at the menu start offset from the first exSpriteBorder
    /// child, and red and green spheres at the left and right arrow positions from this transform.
    /// </summary>
    private void OnDrawGizmos()
    {
        exSpriteBorder lItemPanel = GetComponentInChildren<exSpriteBorder>();

        if (lItemPanel != null)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawSphere(lItemPanel.transform.position + new Vector3(MenuItemStartOffset.x, MenuItemStartOffset.y), 5);
        }

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position + LeftArrowPosition, 5);

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position + RightArrowPosition, 5);
    }
}
