/*
 * Turns cInput bindings, raw Unity input and mouse raycasts into menu and gameplay actions, all
 * driven from the per-frame Update. Start installs default keyboard and joystick bindings for any
 * action not yet defined. The ApplyDefault methods later overwrite one column of those bindings
 * with a preset. Each frame, Update sends input to the top entry of ActivePanels when any panel is
 * open, and otherwise to the gameplay handlers, which run movement, targeting, item slots,
 * hotkeys, interaction or ladder climbing and then set the player's speed. Ladder state is entered
 * and left through EnterLadder and ExitLadder, and panels are pushed and popped through the Menus
 * methods.
 */
using UnityEngine;
using System.Collections.Generic;
using EventsDelegatesAndEnums;

public class RNRInputHandler : MonoBehaviour 
{
#region System    
    /// <summary>
    /// Seconds the player may stay within 0.1 units while input is disallowed before Update reloads
    /// the zone. The timer must exceed this value, so the reload happens on the first frame after 8
    /// seconds.
    /// </summary>
    private const float LoadTimeoutLength = 8.0f;

    /// <summary>
    /// Scaled seconds the player has stayed nearly still. It resets when the player moves, when the
    /// zone reloads, and on every frame where Update's stillness conditions fail.
    /// </summary>
    private float _playerStillTimer = 0.0f;
    /// <summary>
    /// Player position from the last frame the stillness check ran. Only its x and y are compared.
    /// </summary>
    private Vector3 _previousPlayerPos = Vector3.zero;

    /// <summary>
    /// Camera that open panels are parented to, and that menu hover and click rays are cast from.
    /// </summary>
    public Camera UICamera;
    /// <summary>
    /// Stack of open menu panels. The last entry receives menu input, and any entry at all stops
    /// gameplay input.
    /// </summary>
    public List<RNRMenuPanel> ActivePanels = new List<RNRMenuPanel>();

    /// <summary>
    /// Shifted into 1 &lt;&lt; 11, that is 2048, which is passed as the third argument of both menu
    /// raycasts.
    /// </summary>
    private int _guiLayer = 11;

    /// <summary>
    /// Gates gameplay input in Update. While it is false, the gameplay handlers are skipped and the
    /// stillness reload timer may run.
    /// </summary>
    public bool IsAllowInput = true;

    /// <summary>
    /// Mouse positions of the previous and current frame, shifted at the top of Update. They are
    /// static, so every instance shares them and MouseMoved can be static.
    /// </summary>
    static private Vector3 _previousMousePos = Vector3.zero;
    static private Vector3 _currentMousePos = Vector3.zero;
    /// <summary>
    /// Target-select stick values for the current and previous check. A selection fires only when
    /// the stick first crosses TargetSelectDeadZone.
    /// </summary>
    static private Vector2 _twinStickInput = Vector3.zero;
    static private Vector2 _previousTwinStickInput = Vector3.zero;
    
    static private float _previousR2Value = 0.0f;
    static private float _previousMoveX = 0.0f;
#endregion
    
#region Gameplay   
    /// <summary>
    /// Z distance in front of the UI camera for a stack of depth zero. Each stacked panel is placed
    /// MenuStackDistance nearer, see AddMenuPanel.
    /// </summary>
    public float MenuStartDistance = 500;
    public float MenuStackDistance = 50;
    
    /// <summary>
    /// Seconds a menu direction must be held before it starts repeating. Later repeats come every
    /// ButtonRepeatTimeSubsequent seconds, and both times are measured in real time from the first
    /// press.
    /// </summary>
    public float ButtonRepeatTimeInitial = 0.5f;
    public float ButtonRepeatTimeSubsequent = 0.1f;

    /// <summary>
    /// Walking speeds chosen by WalkSpeed. The upgraded speed applies only while the player has
    /// HasGodEye set.
    /// </summary>
    public float WalkSpeedNormal = 30;
    public float WalkSpeedUpgraded = 40;
    /// <summary>
    /// Speeds SetPlayerSpeed uses on a ladder, chosen by the ladder's IsTransitionLadder flag.
    /// </summary>
    public float StairwayLadderSpeed = 1200;
    public float TransitionLadderSpeed = 1200;
    /// <summary>
    /// Amount passed to StunWiggle for each new key press while the player is stunned or frozen.
    /// </summary>
    public float StunFreezeWiggle = 1;
    /// <summary>
    /// Radial dead zone applied by GetMovement. It is static, so changing it affects every caller
    /// of the static movement helper.
    /// </summary>
    public static float DeadZone = 0.1f;
    /// <summary>
    /// Stick magnitude that target selection must cross upward before it picks a target in a
    /// direction.
    /// </summary>
    public static float TargetSelectDeadZone = 0.25f;

    public AudioClip LadderSound;

    /// <summary>
    /// Side of the next stun wiggle. It flips after every wiggle, so consecutive presses alternate
    /// sides.
    /// </summary>
    private bool _isWiggleLeft = true;

    /// <summary>
    /// Direction the player faces on entering the current ladder, pointing from the entry end
    /// toward the far end. It is also the travel direction for forced ladders and for east-west or
    /// north-south automatic ladders.
    /// </summary>
    private Vector3 _ladderFacingStart = Vector3.zero;
    /// <summary>
    /// Direction passed to Move on every ladder frame. It is fixed on entry for automatic or forced
    /// ladders and read from input each frame on manual ones.
    /// </summary>
    private Vector3 _ladderMovement = Vector3.zero;
    /// <summary>
    /// Ladder end opposite the side the player entered from. A forced exit places the player's
    /// visual center just past it.
    /// </summary>
    private Vector3 _ladderExitPoint = Vector3.zero;
    
    /// <summary>
    /// Player coordinate across the ladder's axis at entry, and the distance from it to the
    /// ladder's centre line. For horizontal ladders, HorizontalYDriftOffset is added to that
    /// distance. Both are set in EnterLadder.
    /// </summary>
    private float _driftStart;
    private float _driftRange;
    private float _previousTargetToggleMagnitude;
    /// <summary>
    /// Time.time when the current ladder was entered. It is compared against _maxLadderTime to
    /// force exits on automatic transition ladders.
    /// </summary>
    private float _ladderEnterTime;
    /// <summary>
    /// Set once a forced exit has repositioned the player, so the reposition happens only once per
    /// ladder visit.
    /// </summary>
    private bool _ladderExitForced;
    /// <summary>
    /// Length of the ladder along its axis, Top minus Bottom, taken from EnterLadder and compared
    /// directly against elapsed seconds. A ladder 3 units long forces an exit after 3 seconds.
    /// </summary>
    private float _maxLadderTime;
    
    /// <summary>
    /// Cached player. HandleGameplayInput refills it from GlobalData.Player whenever it is null.
    /// </summary>
    private RNRPlayer _player;
    /// <summary>
    /// Item that was selected when the confirm button or left mouse button went down. A release
    /// confirms only if the selection still equals it. It is cleared whenever the panel stack
    /// changes.
    /// </summary>
    private RNRMenuItem _pressedItem;
    /// <summary>
    /// Ladder the player is on, or null. While it is not null, gameplay input goes to
    /// HandleLadderInput instead of the normal handlers.
    /// </summary>
    private RNRLadder _currentLadder;

    // These are needed to keep track of XBox 360 triggers
    private static int _previousLTAxis = 0;
    /// <summary>
    /// Rounded raw values of joystick axes 9 and 10 for the previous and current frame. They are
    /// refreshed on every Update, whether or not a menu is open.
    /// </summary>
    private static int _currentLTAxis = 0;
    private static int _previousRTAxis = 0;
    private static int _currentRTAxis = 0;
    
    /// <summary>
    /// Menu repeat state: whether a direction is held, when it was first pressed in real time,
    /// whether the next move is a repeat, and how many repeats have fired.
    /// </summary>
    private bool _directionPressed = false;
    private bool _isRepeatPress = false;
    private float _directionPressTime;
    private int _repeatCount = 0;

    /// <summary>
    /// Returns WalkSpeedNormal when no player exists yet, so it can be read before a player spawns.
    /// </summary>
    public float WalkSpeed {
        get {
            if (GlobalData.Player == null) {
                return WalkSpeedNormal;
            }
            return GlobalData.Player.HasGodEye ? WalkSpeedUpgraded : WalkSpeedNormal;
        }
    }
    
    public RNRLadder CurrentLadder {
        get {
            return _currentLadder;
        }
    }
    
    /// <summary>
    /// True while any of mouse buttons 0 through 6 is held. This is held state, not the frame of
    /// the press.
    /// </summary>
    public static bool IsAnyMouseButtonDown()
    {
        return Input.GetKey(KeyCode.Mouse0) || Input.GetKey(KeyCode.Mouse1) || Input.GetKey(KeyCode.Mouse2) ||
               Input.GetKey(KeyCode.Mouse3) || Input.GetKey(KeyCode.Mouse4) || Input.GetKey(KeyCode.Mouse5) ||
               Input.GetKey(KeyCode.Mouse6);
    }
    
    /// <summary>
    /// True when the cursor moved more than half a pixel between the last two Update calls.
    /// HandleMouseNavigation uses it so that a cursor resting over an item does not keep overriding
    /// keyboard or stick selection.
    /// </summary>
    public static bool MouseMoved {
        get {
            return Vector3.Distance(_currentMousePos, _previousMousePos) > 0.5f;
        }
    }
    
    /// <summary>
    /// Reads the secondary, joystick binding of Menu Confirm and matches JoystickButton0 on any
    /// joystick number. The startup defaults, the Windows Xbox preset and both Logitech presets all
    /// bind JoystickButton0 there, so this is true after each of them.
    /// </summary>
    public bool IsXbox360Preset {
        get {
            string confirmKey = cInput.GetText("Menu Confirm", 2);
            return confirmKey == "JoystickButton0" || confirmKey == "Joystick1Button0" || 
                   confirmKey == "Joystick2Button0" || confirmKey == "Joystick3Button0" || 
                   confirmKey == "Joystick4Button0";
        }
    }
    
    /// <summary>
    /// True only while the left mouse button is held and GlobalData reports the cursor over GUI.
    /// The slot A and slot B press checks use it to ignore clicks aimed at the interface.
    /// </summary>
    public static bool IsMouseActiveOverGUI {
        get {
            return GlobalData.Instance.IsMouseOverGUI && Input.GetMouseButton(0);
        }
    }
    
    private static bool xboxSwappedLastFrame = false;
#endregion
    
#region Init
    /// <summary>
    /// Cycle order for CycleAbility. The wrap bounds there are hard-coded to indices 0 through 3,
    /// matching these four names. The names must equal the inventory item names for ContainsItem
    /// and SelectSlotAItem to match.
    /// </summary>
    private string[] _itemsInOrder = new string[] {
        "Fireball", 
        "Black Blade", 
        "Lightning", 
        "Ice Shot"
    };
    
    /// <summary>
    /// Caches the player and installs the desktop default bindings once, when the component starts.
    /// </summary>
    private void Start()
    {
        _player = GlobalData.Player;

        EstablishInputAxesStandalone();
    }

    private void EstablishInputAxesStandalone()
    {
        // Lets one key serve several actions, which the defaults rely on. Space is bound to both
        // Interact and Menu Confirm, and JoystickButton0 to both Use Slot A and Menu Confirm.
        cInput.allowDuplicates = true;
        SetupWindowsAxes();
    }

    /// <summary>
    /// Defines default bindings with a keyboard or mouse primary and a joystick secondary, skipping
    /// any key or axis name that already exists. Each axis is built from two key actions, negative
    /// first and positive second. So Vertical is positive for Move Up and Horizontal is positive
    /// for Move Right.
    /// </summary>
    private void SetupWindowsAxes()
    {
        // Move Up
        if (!cInput.IsKeyDefined("Move Up")) {
            cInput.SetKey("Move Up", "W", "Joy1 Axis 2-");
        }
        
        // Move Down
        if (!cInput.IsKeyDefined("Move Down")) {
            cInput.SetKey("Move Down", "S", "Joy1 Axis 2+");
        }
        
        // Vertical
        if (!cInput.IsAxisDefined("Vertical")) {
            cInput.SetAxis("Vertical", "Move Down", "Move Up");
        }

        // Move Left
        if (!cInput.IsKeyDefined("Move Left")) {
            cInput.SetKey("Move Left", "A", "Joy1 Axis 1-");
        }
        
        // Move Right
        if (!cInput.IsKeyDefined("Move Right")) {
            cInput.SetKey("Move Right", "D", "Joy1 Axis 1+");
        }
        
        // Horizontal
        if (!cInput.IsAxisDefined("Horizontal")) {
            cInput.SetAxis("Horizontal", "Move Left", "Move Right");
        }

        // Use Slot A
        if (!cInput.IsKeyDefined("Use Slot A")) {
            cInput.SetKey("Use Slot A", "Mouse0", "JoystickButton0");
        }
        
        // Use Slot B
        if (!cInput.IsKeyDefined("Use Slot B")) {
            cInput.SetKey("Use Slot B", "Mouse1", "JoystickButton1");
        }
        
        // Interact
        if (!cInput.IsKeyDefined("Interact")) {
            cInput.SetKey("Interact", "Space", "JoystickButton2");
        }
        
        // Lock On
        if (!cInput.IsKeyDefined("Lock On")) {
            // Lock On and Cycle Ability share joystick axis 3. Lock On uses its positive half and
            // Cycle Ability its negative half.
            cInput.SetKey("Lock On", "LeftShift", "Joy1 Axis 3+");
        }
        
        // Target Select Up
        if (!cInput.IsKeyDefined("Target Select Up")) {
            // The four target-select keys have no keyboard primary, so directional target
            // selection comes only from joystick axes 4 and 5.
            cInput.SetKey("Target Select Up", "None", "Joy1 Axis 5-");
        }
        
        // Target Select Down
        if (!cInput.IsKeyDefined("Target Select Down")) {
            cInput.SetKey("Target Select Down", "None", "Joy1 Axis 5+");
        }
        
        // Target Select Left
        if (!cInput.IsKeyDefined("Target Select Left")) {
            cInput.SetKey("Target Select Left", "None", "Joy1 Axis 4-");
        }
        
        // Target Select Right
        if (!cInput.IsKeyDefined("Target Select Right")) {
            cInput.SetKey("Target Select Right", "None", "Joy1 Axis 4+");
        }
        
        // Target Select Vertical
        if (!cInput.IsAxisDefined("Target Select Vertical")) {
            cInput.SetAxis("Target Vertical", "Target Select Down", "Target Select Up");
        }
        
        // Target Select Horizontal
        if (!cInput.IsAxisDefined("Target Select Horizontal")) {
            cInput.SetAxis("Target Horizontal", "Target Select Left", "Target Select Right");
        }
        
        // Copy Ability Up
        if (!cInput.IsKeyDefined("Cycle B Up")) {
            // Cycle B Up and Down drive slot B cycling through the hotkey bar. GetMenuCopyButtonUp
            // also reads Cycle B Up.
            cInput.SetKey("Cycle B Up", "E", "JoystickButton5");
        }
        
        // Copy Ability Down
        if (!cInput.IsKeyDefined("Cycle B Down")) {
            cInput.SetKey("Cycle B Down", "Q", "JoystickButton4");
        }
        
		if (!cInput.IsKeyDefined("Mouse Wheel Up")) {
            // The mouse wheel actions have only a primary binding. HandleItemToggleInput turns
            // them into ability cycling.
            cInput.SetKey("Mouse Wheel Up", "Mouse Wheel Up");
		}
		
		if (!cInput.IsKeyDefined("Mouse Wheel Down")) {
            cInput.SetKey("Mouse Wheel Down", "Mouse Wheel Down");
		}
		
        // Hot Key 1
        if (!cInput.IsKeyDefined("Hot Key 1")) {
            // Hot keys are keyboard-only. HandleHotkeySelection reads Hot Key 1 through 10 by slot
            // index, with Hot Key 10 on the 0 key.
            cInput.SetKey("Hot Key 1", "Alpha1");
        }
        
        // Hot Key 2
        if (!cInput.IsKeyDefined("Hot Key 2")) {
            cInput.SetKey("Hot Key 2", "Alpha2");
        }
        
        // Hot Key 3
        if (!cInput.IsKeyDefined("Hot Key 3")) {
            cInput.SetKey("Hot Key 3", "Alpha3");
        }
        
        // Hot Key 4
        if (!cInput.IsKeyDefined("Hot Key 4")) {
            cInput.SetKey("Hot Key 4", "Alpha4");
        }
        
        // Hot Key 5
        if (!cInput.IsKeyDefined("Hot Key 5")) {
            cInput.SetKey("Hot Key 5", "Alpha5");
        }
        
        // Hot Key 6
        if (!cInput.IsKeyDefined("Hot Key 6")) {
            cInput.SetKey("Hot Key 6", "Alpha6");
        }
        
        // Hot Key 7
        if (!cInput.IsKeyDefined("Hot Key 7")) {
            cInput.SetKey("Hot Key 7", "Alpha7");
        }
        
        // Hot Key 8
        if (!cInput.IsKeyDefined("Hot Key 8")) {
            cInput.SetKey("Hot Key 8", "Alpha8");
        }
        
        // Hot Key 9
        if (!cInput.IsKeyDefined("Hot Key 9")) {
            cInput.SetKey("Hot Key 9", "Alpha9");
        }
        
        // Hot Key 0
        if (!cInput.IsKeyDefined("Hot Key 10")) {
            cInput.SetKey("Hot Key 10", "Alpha0");
        }
        
        // Equip Fireball
        if (!cInput.IsKeyDefined("Equip Fireball")) {
            // The four equip actions use the two halves of joystick axes 6 and 7 as secondaries,
            // so each direction of that axis pair picks one ability.
            cInput.SetKey("Equip Fireball", "F1", "Joy1 Axis 6-");
        }
        
        // Equip Blade
        if (!cInput.IsKeyDefined("Equip Blade")) {
            cInput.SetKey("Equip Blade", "F2", "Joy1 Axis 7+");
        }

        // Equip Lightning
        if (!cInput.IsKeyDefined("Equip Lightning")) {
            cInput.SetKey("Equip Lightning", "F3", "Joy1 Axis 6+");
        }
        
        // Equip Ice
        if (!cInput.IsKeyDefined("Equip Ice")) {
            cInput.SetKey("Equip Ice", "F4", "Joy1 Axis 7-");
        }
        
        // Cycle Ability
        if (!cInput.IsKeyDefined("Cycle Ability")) {
            cInput.SetKey("Cycle Ability", "Y", "Joy1 Axis 3-");
        }
        
        // Inventory
        if (!cInput.IsKeyDefined("Inventory")) {
            // Inventory, Map and Pause are read on release in HandleGamestateInput. Escape also
            // pauses, outside these bindings.
            cInput.SetKey("Inventory", "Tab", "JoystickButton3");
        }
        
        // Map
        if (!cInput.IsKeyDefined("Map")) {
            cInput.SetKey("Map", "M", "JoystickButton6");
        }
        
        // Pause
        if (!cInput.IsKeyDefined("Pause")) {
            cInput.SetKey("Pause", "P", "JoystickButton7");
        }
        
        // Menu Confirm
        if (!cInput.IsKeyDefined("Menu Confirm")) {
            cInput.SetKey("Menu Confirm", "Space", "JoystickButton0");
        }
        
        // Menu Cancel
        if (!cInput.IsKeyDefined("Menu Cancel")) {
            cInput.SetKey("Menu Cancel", "Escape", "JoystickButton1");
        }
    }
    
    /// <summary>
    /// Linux table. Its bindings match SetupWindowsAxes entry for entry.
    /// </summary>
    private void SetupLinuxAxes() 
    {
        // Move Up
        if (!cInput.IsKeyDefined("Move Up")) {
            cInput.SetKey("Move Up", "W", "Joy1 Axis 2-");
        }
        
        // Move Down
        if (!cInput.IsKeyDefined("Move Down")) {
            cInput.SetKey("Move Down", "S", "Joy1 Axis 2+");
        }
        
        // Vertical
        if (!cInput.IsAxisDefined("Vertical")) {
            cInput.SetAxis("Vertical", "Move Down", "Move Up");
        }

        // Move Left
        if (!cInput.IsKeyDefined("Move Left")) {
            cInput.SetKey("Move Left", "A", "Joy1 Axis 1-");
        }
        
        // Move Right
        if (!cInput.IsKeyDefined("Move Right")) {
            cInput.SetKey("Move Right", "D", "Joy1 Axis 1+");
        }
        
        // Horizontal
        if (!cInput.IsAxisDefined("Horizontal")) {
            cInput.SetAxis("Horizontal", "Move Left", "Move Right");
        }

        // Use Slot A
        if (!cInput.IsKeyDefined("Use Slot A")) {
            cInput.SetKey("Use Slot A", "Mouse0", "JoystickButton0");
        }
        
        // Use Slot B
        if (!cInput.IsKeyDefined("Use Slot B")) {
            cInput.SetKey("Use Slot B", "Mouse1", "JoystickButton1");
        }
        
        // Interact
        if (!cInput.IsKeyDefined("Interact")) {
            cInput.SetKey("Interact", "Space", "JoystickButton2");
        }
        
        // Lock On
        if (!cInput.IsKeyDefined("Lock On")) {
            cInput.SetKey("Lock On", "LeftShift", "Joy1 Axis 3+");
        }
        
        // Target Select Up
        if (!cInput.IsKeyDefined("Target Select Up")) {
            cInput.SetKey("Target Select Up", "None", "Joy1 Axis 5-");
        }
        
        // Target Select Down
        if (!cInput.IsKeyDefined("Target Select Down")) {
            cInput.SetKey("Target Select Down", "None", "Joy1 Axis 5+");
        }
        
        // Target Select Left
        if (!cInput.IsKeyDefined("Target Select Left")) {
            cInput.SetKey("Target Select Left", "None", "Joy1 Axis 4-");
        }
        
        // Target Select Right
        if (!cInput.IsKeyDefined("Target Select Right")) {
            cInput.SetKey("Target Select Right", "None", "Joy1 Axis 4+");
        }
        
        // Target Select Vertical
        if (!cInput.IsAxisDefined("Target Select Vertical")) {
            cInput.SetAxis("Target Vertical", "Target Select Down", "Target Select Up");
        }
        
        // Target Select Horizontal
        if (!cInput.IsAxisDefined("Target Select Horizontal")) {
            cInput.SetAxis("Target Horizontal", "Target Select Left", "Target Select Right");
        }
        
        // Copy Ability Up
        if (!cInput.IsKeyDefined("Cycle B Up")) {
            cInput.SetKey("Cycle B Up", "E", "JoystickButton5");
        }
        
        // Copy Ability Down
        if (!cInput.IsKeyDefined("Cycle B Down")) {
            cInput.SetKey("Cycle B Down", "Q", "JoystickButton4");
        }
        
		if (!cInput.IsKeyDefined("Mouse Wheel Up")) {
            cInput.SetKey("Mouse Wheel Up", "Mouse Wheel Up");
		}
		
		if (!cInput.IsKeyDefined("Mouse Wheel Down")) {
            cInput.SetKey("Mouse Wheel Down", "Mouse Wheel Down");
		}
		
        // Hot Key 1
        if (!cInput.IsKeyDefined("Hot Key 1")) {
            cInput.SetKey("Hot Key 1", "Alpha1");
        }
        
        // Hot Key 2
        if (!cInput.IsKeyDefined("Hot Key 2")) {
            cInput.SetKey("Hot Key 2", "Alpha2");
        }
        
        // Hot Key 3
        if (!cInput.IsKeyDefined("Hot Key 3")) {
            cInput.SetKey("Hot Key 3", "Alpha3");
        }
        
        // Hot Key 4
        if (!cInput.IsKeyDefined("Hot Key 4")) {
            cInput.SetKey("Hot Key 4", "Alpha4");
        }
        
        // Hot Key 5
        if (!cInput.IsKeyDefined("Hot Key 5")) {
            cInput.SetKey("Hot Key 5", "Alpha5");
        }
        
        // Hot Key 6
        if (!cInput.IsKeyDefined("Hot Key 6")) {
            cInput.SetKey("Hot Key 6", "Alpha6");
        }
        
        // Hot Key 7
        if (!cInput.IsKeyDefined("Hot Key 7")) {
            cInput.SetKey("Hot Key 7", "Alpha7");
        }
        
        // Hot Key 8
        if (!cInput.IsKeyDefined("Hot Key 8")) {
            cInput.SetKey("Hot Key 8", "Alpha8");
        }
        
        // Hot Key 9
        if (!cInput.IsKeyDefined("Hot Key 9")) {
            cInput.SetKey("Hot Key 9", "Alpha9");
        }
        
        // Hot Key 0
        if (!cInput.IsKeyDefined("Hot Key 10")) {
            cInput.SetKey("Hot Key 10", "Alpha0");
        }
        
        // Equip Fireball
        if (!cInput.IsKeyDefined("Equip Fireball")) {
            cInput.SetKey("Equip Fireball", "F1", "Joy1 Axis 6-");
        }
        
        // Equip Blade
        if (!cInput.IsKeyDefined("Equip Blade")) {
            cInput.SetKey("Equip Blade", "F2", "Joy1 Axis 7+");
        }

        // Equip Lightning
        if (!cInput.IsKeyDefined("Equip Lightning")) {
            cInput.SetKey("Equip Lightning", "F3", "Joy1 Axis 6+");
        }
        
        // Equip Ice
        if (!cInput.IsKeyDefined("Equip Ice")) {
            cInput.SetKey("Equip Ice", "F4", "Joy1 Axis 7-");
        }
        
        // Cycle Ability
        if (!cInput.IsKeyDefined("Cycle Ability")) {
            cInput.SetKey("Cycle Ability", "Y", "Joy1 Axis 3-");
        }
        
        // Inventory
        if (!cInput.IsKeyDefined("Inventory")) {
            cInput.SetKey("Inventory", "Tab", "JoystickButton3");
        }
        
        // Map
        if (!cInput.IsKeyDefined("Map")) {
            cInput.SetKey("Map", "M", "JoystickButton6");
        }
        
        // Pause
        if (!cInput.IsKeyDefined("Pause")) {
            cInput.SetKey("Pause", "P", "JoystickButton7");
        }
        
        // Menu Confirm
        if (!cInput.IsKeyDefined("Menu Confirm")) {
            cInput.SetKey("Menu Confirm", "Space", "JoystickButton0");
        }
        
        // Menu Cancel
        if (!cInput.IsKeyDefined("Menu Cancel")) {
            cInput.SetKey("Menu Cancel", "Escape", "JoystickButton1");
        }
    }
    
    /// <summary>
    /// Mac table. The keyboard primaries match the Windows table. The joystick secondaries use
    /// other numbers: buttons 16 to 19 for the face actions, 13 and 14 for slot B cycling, and
    /// buttons rather than axes for the four equips.
    /// </summary>
    private void SetupMacAxes() 
    {
        // Move Up
        if (!cInput.IsKeyDefined("Move Up")) {
            cInput.SetKey("Move Up", "W", "Joy1 Axis 2-");
        }
        
        // Move Down
        if (!cInput.IsKeyDefined("Move Down")) {
            cInput.SetKey("Move Down", "S", "Joy1 Axis 2+");
        }
        
        // Vertical
        if (!cInput.IsAxisDefined("Vertical")) {
            cInput.SetAxis("Vertical", "Move Down", "Move Up");
        }

        // Move Left
        if (!cInput.IsKeyDefined("Move Left")) {
            cInput.SetKey("Move Left", "A", "Joy1 Axis 1-");
        }
        
        // Move Right
        if (!cInput.IsKeyDefined("Move Right")) {
            cInput.SetKey("Move Right", "D", "Joy1 Axis 1+");
        }
        
        // Horizontal
        if (!cInput.IsAxisDefined("Horizontal")) {
            cInput.SetAxis("Horizontal", "Move Left", "Move Right");
        }

        // Use Slot A
        if (!cInput.IsKeyDefined("Use Slot A")) {
            cInput.SetKey("Use Slot A", "Mouse0", "JoystickButton16");
        }
        
        // Use Slot B
        if (!cInput.IsKeyDefined("Use Slot B")) {
            cInput.SetKey("Use Slot B", "Mouse1", "JoystickButton17");
        }
        
        // Interact
        if (!cInput.IsKeyDefined("Interact")) {
            cInput.SetKey("Interact", "Space", "JoystickButton18");
        }
        
        // Lock On
        if (!cInput.IsKeyDefined("Lock On")) {
            // On Mac, Lock On uses axis 5, and target selection uses axes 3 and 4, one lower than
            // the Windows table's 4 and 5.
            cInput.SetKey("Lock On", "LeftShift", "Joy1 Axis 5+");
        }
        
        // Target Select Up
        if (!cInput.IsKeyDefined("Target Select Up")) {
            cInput.SetKey("Target Select Up", "None", "Joy1 Axis 4-");
        }
        
        // Target Select Down
        if (!cInput.IsKeyDefined("Target Select Down")) {
            cInput.SetKey("Target Select Down", "None", "Joy1 Axis 4+");
        }
        
        // Target Select Left
        if (!cInput.IsKeyDefined("Target Select Left")) {
            cInput.SetKey("Target Select Left", "None", "Joy1 Axis 3-");
        }
        
        // Target Select Right
        if (!cInput.IsKeyDefined("Target Select Right")) {
            cInput.SetKey("Target Select Right", "None", "Joy1 Axis 3+");
        }
        
        // Target Select Vertical
        if (!cInput.IsAxisDefined("Target Select Vertical")) {
            cInput.SetAxis("Target Vertical", "Target Select Down", "Target Select Up");
        }
        
        // Target Select Horizontal
        if (!cInput.IsAxisDefined("Target Select Horizontal")) {
            cInput.SetAxis("Target Horizontal", "Target Select Left", "Target Select Right");
        }
        
        // Copy Ability Up
        if (!cInput.IsKeyDefined("Cycle B Up")) {
            cInput.SetKey("Cycle B Up", "E", "JoystickButton14");
        }
        
        // Copy Ability Down
        if (!cInput.IsKeyDefined("Cycle B Down")) {
            cInput.SetKey("Cycle B Down", "Q", "JoystickButton13");
        }
        
		if (!cInput.IsKeyDefined("Mouse Wheel Up")) {
            cInput.SetKey("Mouse Wheel Up", "Mouse Wheel Up");
		}
		
		if (!cInput.IsKeyDefined("Mouse Wheel Down")) {
            cInput.SetKey("Mouse Wheel Down", "Mouse Wheel Down");
		}
		
        // Hot Key 1
        if (!cInput.IsKeyDefined("Hot Key 1")) {
            cInput.SetKey("Hot Key 1", "Alpha1");
        }
        
        // Hot Key 2
        if (!cInput.IsKeyDefined("Hot Key 2")) {
            cInput.SetKey("Hot Key 2", "Alpha2");
        }
        
        // Hot Key 3
        if (!cInput.IsKeyDefined("Hot Key 3")) {
            cInput.SetKey("Hot Key 3", "Alpha3");
        }
        
        // Hot Key 4
        if (!cInput.IsKeyDefined("Hot Key 4")) {
            cInput.SetKey("Hot Key 4", "Alpha4");
        }
        
        // Hot Key 5
        if (!cInput.IsKeyDefined("Hot Key 5")) {
            cInput.SetKey("Hot Key 5", "Alpha5");
        }
        
        // Hot Key 6
        if (!cInput.IsKeyDefined("Hot Key 6")) {
            cInput.SetKey("Hot Key 6", "Alpha6");
        }
        
        // Hot Key 7
        if (!cInput.IsKeyDefined("Hot Key 7")) {
            cInput.SetKey("Hot Key 7", "Alpha7");
        }
        
        // Hot Key 8
        if (!cInput.IsKeyDefined("Hot Key 8")) {
            cInput.SetKey("Hot Key 8", "Alpha8");
        }
        
        // Hot Key 9
        if (!cInput.IsKeyDefined("Hot Key 9")) {
            cInput.SetKey("Hot Key 9", "Alpha9");
        }
        
        // Hot Key 0
        if (!cInput.IsKeyDefined("Hot Key 10")) {
            cInput.SetKey("Hot Key 10", "Alpha0");
        }
        
        // Equip Fireball
        if (!cInput.IsKeyDefined("Equip Fireball")) {
            cInput.SetKey("Equip Fireball", "F1", "JoystickButton5");
        }
        
        // Equip Blade
        if (!cInput.IsKeyDefined("Equip Blade")) {
            cInput.SetKey("Equip Blade", "F2", "JoystickButton8");
        }

        // Equip Lightning
        if (!cInput.IsKeyDefined("Equip Lightning")) {
            cInput.SetKey("Equip Lightning", "F3", "JoystickButton6");
        }
        
        // Equip Ice
        if (!cInput.IsKeyDefined("Equip Ice")) {
            cInput.SetKey("Equip Ice", "F4", "JoystickButton7");
        }
        
        // Cycle Ability
        if (!cInput.IsKeyDefined("Cycle Ability")) {
            cInput.SetKey("Cycle Ability", "Y", "Joy1 Axis 6-");
        }
        
        // Inventory
        if (!cInput.IsKeyDefined("Inventory")) {
            cInput.SetKey("Inventory", "Tab", "JoystickButton19");
        }
        
        // Map
        if (!cInput.IsKeyDefined("Map")) {
            cInput.SetKey("Map", "M", "JoystickButton10");
        }
        
        // Pause
        if (!cInput.IsKeyDefined("Pause")) {
            cInput.SetKey("Pause", "P", "JoystickButton9");
        }
        
        // Menu Confirm
        if (!cInput.IsKeyDefined("Menu Confirm")) {
            cInput.SetKey("Menu Confirm", "Space", "JoystickButton16");
        }
        
        // Menu Cancel
        if (!cInput.IsKeyDefined("Menu Cancel")) {
            cInput.SetKey("Menu Cancel", "Escape", "JoystickButton17");
        }
    }
    
    public void EstablishInputAxesPSP2()
    {     
    }
#endregion
    
#region Controls
    /// <summary>
    /// Resets only the keyboard and mouse column, through the Windows defaults, and leaves joystick
    /// bindings as they are.
    /// </summary>
    public void ResetDefaultInputs()
    {
        ApplyDefaultWindowsControls();
    }
    
    /// <summary>
    /// Rewrites each listed action's primary binding and passes its current secondary, GetText
    /// column 2, back in, so gamepad bindings survive. Map, the target-select keys and the mouse
    /// wheel actions are not listed, so they keep whatever primary they have.
    /// </summary>
    public void ApplyDefaultWindowsControls() 
    {
        cInput.ChangeKey("Move Up", "W", cInput.GetText("Move Up", 2));
        cInput.ChangeKey("Move Down", "S", cInput.GetText("Move Down", 2));
        cInput.ChangeKey("Move Left", "A", cInput.GetText("Move Left", 2));
        cInput.ChangeKey("Move Right", "D", cInput.GetText("Move Right", 2));

        cInput.ChangeKey("Use Slot A", "Mouse0", cInput.GetText("Use Slot A", 2));
        cInput.ChangeKey("Use Slot B", "Mouse1", cInput.GetText("Use Slot B", 2));
		
        cInput.ChangeKey("Interact", "Space", cInput.GetText("Interact", 2));
		
        cInput.ChangeKey("Lock On", "LeftShift", cInput.GetText("Lock On", 2));
		
		cInput.ChangeKey("Cycle B Up", "E", cInput.GetText("Cycle B Up", 2)); 
		cInput.ChangeKey("Cycle B Down", "Q", cInput.GetText("Cycle B Down", 2));
        
        cInput.ChangeKey("Hot Key 1", "Alpha1", cInput.GetText("Hot Key 1", 2));
        cInput.ChangeKey("Hot Key 2", "Alpha2", cInput.GetText("Hot Key 2", 2));
        cInput.ChangeKey("Hot Key 3", "Alpha3", cInput.GetText("Hot Key 3", 2));
        cInput.ChangeKey("Hot Key 4", "Alpha4", cInput.GetText("Hot Key 4", 2));
        cInput.ChangeKey("Hot Key 5", "Alpha5", cInput.GetText("Hot Key 5", 2));
        cInput.ChangeKey("Hot Key 6", "Alpha6", cInput.GetText("Hot Key 6", 2));
        cInput.ChangeKey("Hot Key 7", "Alpha7", cInput.GetText("Hot Key 7", 2));
        cInput.ChangeKey("Hot Key 8", "Alpha8", cInput.GetText("Hot Key 8", 2));
        cInput.ChangeKey("Hot Key 9", "Alpha9", cInput.GetText("Hot Key 9", 2));
        cInput.ChangeKey("Hot Key 10", "Alpha0", cInput.GetText("Hot Key 10", 2));
        
        cInput.ChangeKey("Equip Fireball", "F1", cInput.GetText("Equip Fireball", 2));
        cInput.ChangeKey("Equip Blade", "F2", cInput.GetText("Equip Blade", 2));
        cInput.ChangeKey("Equip Lightning", "F3", cInput.GetText("Equip Lightning", 2));
        cInput.ChangeKey("Equip Ice", "F4", cInput.GetText("Equip Ice", 2));
        
        cInput.ChangeKey("Cycle Ability", "R", cInput.GetText("Cycle Ability", 2));

        cInput.ChangeKey("Inventory", "Tab", cInput.GetText("Inventory", 2));
        cInput.ChangeKey("Pause", "P", cInput.GetText("Pause", 2));

        cInput.ChangeKey("Menu Confirm", "Space", cInput.GetText("Menu Confirm", 2));
        cInput.ChangeKey("Menu Cancel", "Escape", cInput.GetText("Menu Cancel", 2));
    }
    
    /// <summary>
    /// The gamepad presets share one pattern: each action keeps its current primary, GetText column
    /// 1, and gets a new joystick secondary. Hot keys get None, which leaves them keyboard-only.
    /// The values here match the joystick column of SetupMacAxes.
    /// </summary>
    public void ApplyDefaultMacControls() 
    {
        cInput.ChangeKey("Move Up", cInput.GetText("Move Up", 1), "Joy1 Axis 2-");
        cInput.ChangeKey("Move Down", cInput.GetText("Move Down", 1), "Joy1 Axis 2+");
        cInput.ChangeKey("Move Left", cInput.GetText("Move Left", 1), "Joy1 Axis 1-");
        cInput.ChangeKey("Move Right", cInput.GetText("Move Right", 1), "Joy1 Axis 1+");

        cInput.ChangeKey("Use Slot A", cInput.GetText("Use Slot A", 1), "JoystickButton16");
        cInput.ChangeKey("Use Slot B", cInput.GetText("Use Slot B", 1), "JoystickButton17");
        cInput.ChangeKey("Interact", cInput.GetText("Interact", 1), "JoystickButton18");
        cInput.ChangeKey("Lock On", cInput.GetText("Lock On", 1), "Joy1 Axis 5+");

        cInput.ChangeKey("Hot Key 1", cInput.GetText("Hot Key 1", 1), "None");
        cInput.ChangeKey("Hot Key 2", cInput.GetText("Hot Key 2", 1), "None");
        cInput.ChangeKey("Hot Key 3", cInput.GetText("Hot Key 3", 1), "None");
        cInput.ChangeKey("Hot Key 4", cInput.GetText("Hot Key 4", 1), "None");
        cInput.ChangeKey("Hot Key 5", cInput.GetText("Hot Key 5", 1), "None");
        cInput.ChangeKey("Hot Key 6", cInput.GetText("Hot Key 6", 1), "None");
        cInput.ChangeKey("Hot Key 7", cInput.GetText("Hot Key 7", 1), "None");
        cInput.ChangeKey("Hot Key 8", cInput.GetText("Hot Key 8", 1), "None");
        cInput.ChangeKey("Hot Key 9", cInput.GetText("Hot Key 9", 1), "None");
        cInput.ChangeKey("Hot Key 10", cInput.GetText("Hot Key 10", 1), "None");
		
		cInput.ChangeKey("Cycle B Up", cInput.GetText("Cycle B Up", 1), "JoystickButton14");
		cInput.ChangeKey("Cycle B Down", cInput.GetText("Cycle B Down", 1), "JoystickButton13");
		
		cInput.ChangeKey("Equip Fireball", cInput.GetText("Equip Fireball", 1), "JoystickButton5");
		cInput.ChangeKey("Equip Blade", cInput.GetText("Equip Blade", 1), "JoystickButton8");
		cInput.ChangeKey("Equip Lightning", cInput.GetText("Equip Lightning", 1), "JoystickButton6");
		cInput.ChangeKey("Equip Ice", cInput.GetText("Equip Ice", 1), "JoystickButton7");
		cInput.ChangeKey("Cycle Ability", cInput.GetText("Cycle Ability", 1), "Joy1 Axis 6-");

        cInput.ChangeKey("Inventory", cInput.GetText("Inventory", 1), "JoystickButton19");
        cInput.ChangeKey("Pause", cInput.GetText("Pause", 1), "JoystickButton9");

        cInput.ChangeKey("Menu Confirm", cInput.GetText("Menu Confirm", 1), "JoystickButton16");
        cInput.ChangeKey("Menu Cancel", cInput.GetText("Menu Cancel", 1), "JoystickButton17");

        cInput.ChangeKey("Map", cInput.GetText("Map", 1), "JoystickButton10");

        cInput.ChangeKey("Target Select Up", cInput.GetText("Target Select Up", 1), "Joy1 Axis 4-");
        cInput.ChangeKey("Target Select Down", cInput.GetText("Target Select Down", 1), "Joy1 Axis 4+");
        cInput.ChangeKey("Target Select Left", cInput.GetText("Target Select Left", 1), "Joy1 Axis 3-");
        cInput.ChangeKey("Target Select Right", cInput.GetText("Target Select Right", 1), "Joy1 Axis 3+");
    }
    
    /// <summary>
    /// Applies the Windows Xbox layout only; the Mac variant has to be called directly.
    /// </summary>
    public void ApplyDefaultXbox360Controls()
    {
        ApplyDefaultXbox360ControlsWindows();
    }
    
    /// <summary>
    /// Unlike the startup defaults, Lock On and Cycle Ability go to axes 9 and 10. These are the
    /// same axes whose rounded values UpdateXbox360TriggerState records every frame.
    /// </summary>
    public void ApplyDefaultXbox360ControlsWindows()
    {
        cInput.ChangeKey("Move Up", cInput.GetText("Move Up", 1), "Joy1 Axis 2-");
        cInput.ChangeKey("Move Down", cInput.GetText("Move Down", 1), "Joy1 Axis 2+");
        cInput.ChangeKey("Move Left", cInput.GetText("Move Left", 1), "Joy1 Axis 1-");
        cInput.ChangeKey("Move Right", cInput.GetText("Move Right", 1), "Joy1 Axis 1+");

        cInput.ChangeKey("Use Slot A", cInput.GetText("Use Slot A", 1), "JoystickButton0");
        cInput.ChangeKey("Use Slot B", cInput.GetText("Use Slot B", 1), "JoystickButton1");
        cInput.ChangeKey("Interact", cInput.GetText("Interact", 1), "JoystickButton2");
        cInput.ChangeKey("Lock On", cInput.GetText("Lock On", 1), "Joy1 Axis 9+");

        cInput.ChangeKey("Hot Key 1", cInput.GetText("Hot Key 1", 1), "None");
        cInput.ChangeKey("Hot Key 2", cInput.GetText("Hot Key 2", 1), "None");
        cInput.ChangeKey("Hot Key 3", cInput.GetText("Hot Key 3", 1), "None");
        cInput.ChangeKey("Hot Key 4", cInput.GetText("Hot Key 4", 1), "None");
        cInput.ChangeKey("Hot Key 5", cInput.GetText("Hot Key 5", 1), "None");
        cInput.ChangeKey("Hot Key 6", cInput.GetText("Hot Key 6", 1), "None");
        cInput.ChangeKey("Hot Key 7", cInput.GetText("Hot Key 7", 1), "None");
        cInput.ChangeKey("Hot Key 8", cInput.GetText("Hot Key 8", 1), "None");
        cInput.ChangeKey("Hot Key 9", cInput.GetText("Hot Key 9", 1), "None");
        cInput.ChangeKey("Hot Key 10", cInput.GetText("Hot Key 10", 1), "None");
		
		cInput.ChangeKey("Cycle B Up", cInput.GetText("Cycle B Up", 1), "JoystickButton5");
		cInput.ChangeKey("Cycle B Down", cInput.GetText("Cycle B Down", 1), "JoystickButton4");
		
		cInput.ChangeKey("Equip Fireball", cInput.GetText("Equip Fireball", 1), "Joy1 Axis 6-");
		cInput.ChangeKey("Equip Blade", cInput.GetText("Equip Blade", 1), "Joy1 Axis 7+");
		cInput.ChangeKey("Equip Lightning", cInput.GetText("Equip Lightning", 1), "Joy1 Axis 6+");
		cInput.ChangeKey("Equip Ice", cInput.GetText("Equip Ice", 1), "Joy1 Axis 7-");
		cInput.ChangeKey("Cycle Ability", cInput.GetText("Cycle Ability", 1), "Joy1 Axis 10+");

        cInput.ChangeKey("Inventory", cInput.GetText("Inventory", 1), "JoystickButton3");
        cInput.ChangeKey("Pause", cInput.GetText("Pause", 1), "JoystickButton7");

        cInput.ChangeKey("Menu Confirm", cInput.GetText("Menu Confirm", 1), "JoystickButton0");
        cInput.ChangeKey("Menu Cancel", cInput.GetText("Menu Cancel", 1), "JoystickButton1");

        cInput.ChangeKey("Map", cInput.GetText("Map", 1), "JoystickButton6");
		
        cInput.ChangeKey("Target Select Up", cInput.GetText("Target Select Up", 1), "Joy1 Axis 5-");
        cInput.ChangeKey("Target Select Down", cInput.GetText("Target Select Down", 1), "Joy1 Axis 5+");
        cInput.ChangeKey("Target Select Left", cInput.GetText("Target Select Left", 1), "Joy1 Axis 4-");
        cInput.ChangeKey("Target Select Right", cInput.GetText("Target Select Right", 1), "Joy1 Axis 4+");
    }
    
    /// <summary>
    /// Same bindings as ApplyDefaultMacControls.
    /// </summary>
    public void ApplyDefaultXbox360ControlsMac()
    {
        cInput.ChangeKey("Move Up", cInput.GetText("Move Up", 1), "Joy1 Axis 2-");
        cInput.ChangeKey("Move Down", cInput.GetText("Move Down", 1), "Joy1 Axis 2+");
        cInput.ChangeKey("Move Left", cInput.GetText("Move Left", 1), "Joy1 Axis 1-");
        cInput.ChangeKey("Move Right", cInput.GetText("Move Right", 1), "Joy1 Axis 1+");

        cInput.ChangeKey("Use Slot A", cInput.GetText("Use Slot A", 1), "JoystickButton16");
        cInput.ChangeKey("Use Slot B", cInput.GetText("Use Slot B", 1), "JoystickButton17");
        cInput.ChangeKey("Interact", cInput.GetText("Interact", 1), "JoystickButton18");
        cInput.ChangeKey("Lock On", cInput.GetText("Lock On", 1), "Joy1 Axis 5+");

        cInput.ChangeKey("Hot Key 1", cInput.GetText("Hot Key 1", 1), "None");
        cInput.ChangeKey("Hot Key 2", cInput.GetText("Hot Key 2", 1), "None");
        cInput.ChangeKey("Hot Key 3", cInput.GetText("Hot Key 3", 1), "None");
        cInput.ChangeKey("Hot Key 4", cInput.GetText("Hot Key 4", 1), "None");
        cInput.ChangeKey("Hot Key 5", cInput.GetText("Hot Key 5", 1), "None");
        cInput.ChangeKey("Hot Key 6", cInput.GetText("Hot Key 6", 1), "None");
        cInput.ChangeKey("Hot Key 7", cInput.GetText("Hot Key 7", 1), "None");
        cInput.ChangeKey("Hot Key 8", cInput.GetText("Hot Key 8", 1), "None");
        cInput.ChangeKey("Hot Key 9", cInput.GetText("Hot Key 9", 1), "None");
        cInput.ChangeKey("Hot Key 10", cInput.GetText("Hot Key 10", 1), "None");
		
		cInput.ChangeKey("Cycle B Up", cInput.GetText("Cycle B Up", 1), "JoystickButton14");
		cInput.ChangeKey("Cycle B Down", cInput.GetText("Cycle B Down", 1), "JoystickButton13");
		
		cInput.ChangeKey("Equip Fireball", cInput.GetText("Equip Fireball", 1), "JoystickButton5");
		cInput.ChangeKey("Equip Blade", cInput.GetText("Equip Blade", 1), "JoystickButton8");
		cInput.ChangeKey("Equip Lightning", cInput.GetText("Equip Lightning", 1), "JoystickButton6");
		cInput.ChangeKey("Equip Ice", cInput.GetText("Equip Ice", 1), "JoystickButton7");
		cInput.ChangeKey("Cycle Ability", cInput.GetText("Cycle Ability", 1), "Joy1 Axis 6-");

        cInput.ChangeKey("Inventory", cInput.GetText("Inventory", 1), "JoystickButton19");
        cInput.ChangeKey("Pause", cInput.GetText("Pause", 1), "JoystickButton9");

        cInput.ChangeKey("Menu Confirm", cInput.GetText("Menu Confirm", 1), "JoystickButton16");
        cInput.ChangeKey("Menu Cancel", cInput.GetText("Menu Cancel", 1), "JoystickButton17");

        cInput.ChangeKey("Map", cInput.GetText("Map", 1), "JoystickButton10");
		
        cInput.ChangeKey("Target Select Up", cInput.GetText("Target Select Up", 1), "Joy1 Axis 4-");
        cInput.ChangeKey("Target Select Down", cInput.GetText("Target Select Down", 1), "Joy1 Axis 4+");
        cInput.ChangeKey("Target Select Left", cInput.GetText("Target Select Left", 1), "Joy1 Axis 3-");
        cInput.ChangeKey("Target Select Right", cInput.GetText("Target Select Right", 1), "Joy1 Axis 3+");
    }
	
    /// <summary>
    /// Applies the Windows Logitech layout only.
    /// </summary>
    public void ApplyDefaultLogitechPadControls()
    {
        ApplyDefaultLogitechPadControlsWindows();
    }
    
    /// <summary>
    /// Logitech layout: buttons 0, 1 and 2 go to Interact, Use Slot A and Use Slot B. Lock On and
    /// Cycle Ability sit on buttons 6 and 7, and the equips use axes 5 and 6.
    /// </summary>
    public void ApplyDefaultLogitechPadControlsWindows()
    {
        cInput.ChangeKey("Move Up", cInput.GetText("Move Up", 1), "Joy1 Axis 2-");
        cInput.ChangeKey("Move Down", cInput.GetText("Move Down", 1), "Joy1 Axis 2+");
        cInput.ChangeKey("Move Left", cInput.GetText("Move Left", 1), "Joy1 Axis 1-");
        cInput.ChangeKey("Move Right", cInput.GetText("Move Right", 1), "Joy1 Axis 1+");

        cInput.ChangeKey("Use Slot A", cInput.GetText("Use Slot A", 1), "JoystickButton1");
        cInput.ChangeKey("Use Slot B", cInput.GetText("Use Slot B", 1), "JoystickButton2");
        cInput.ChangeKey("Interact", cInput.GetText("Interact", 1), "JoystickButton0");
        cInput.ChangeKey("Lock On", cInput.GetText("Lock On", 1), "JoystickButton6");

        cInput.ChangeKey("Hot Key 1", cInput.GetText("Hot Key 1", 1), "None");
        cInput.ChangeKey("Hot Key 2", cInput.GetText("Hot Key 2", 1), "None");
        cInput.ChangeKey("Hot Key 3", cInput.GetText("Hot Key 3", 1), "None");
        cInput.ChangeKey("Hot Key 4", cInput.GetText("Hot Key 4", 1), "None");
        cInput.ChangeKey("Hot Key 5", cInput.GetText("Hot Key 5", 1), "None");
        cInput.ChangeKey("Hot Key 6", cInput.GetText("Hot Key 6", 1), "None");
        cInput.ChangeKey("Hot Key 7", cInput.GetText("Hot Key 7", 1), "None");
        cInput.ChangeKey("Hot Key 8", cInput.GetText("Hot Key 8", 1), "None");
        cInput.ChangeKey("Hot Key 9", cInput.GetText("Hot Key 9", 1), "None");
        cInput.ChangeKey("Hot Key 10", cInput.GetText("Hot Key 10", 1), "None");
		
		cInput.ChangeKey("Cycle B Up", cInput.GetText("Cycle B Up", 1), "JoystickButton5");
		cInput.ChangeKey("Cycle B Down", cInput.GetText("Cycle B Down", 1), "JoystickButton4");
		
		cInput.ChangeKey("Equip Fireball", cInput.GetText("Equip Fireball", 1), "Joy1 Axis 5-");
		cInput.ChangeKey("Equip Blade", cInput.GetText("Equip Blade", 1), "Joy1 Axis 6+");
		cInput.ChangeKey("Equip Lightning", cInput.GetText("Equip Lightning", 1), "Joy1 Axis 5+");
		cInput.ChangeKey("Equip Ice", cInput.GetText("Equip Ice", 1), "Joy1 Axis 6-");
		cInput.ChangeKey("Cycle Ability", cInput.GetText("Cycle Ability", 1), "JoystickButton7");

        cInput.ChangeKey("Inventory", cInput.GetText("Inventory", 1), "JoystickButton3");
        cInput.ChangeKey("Pause", cInput.GetText("Pause", 1), "JoystickButton8");

        cInput.ChangeKey("Menu Confirm", cInput.GetText("Menu Confirm", 1), "JoystickButton0");
        cInput.ChangeKey("Menu Cancel", cInput.GetText("Menu Cancel", 1), "JoystickButton1");

        cInput.ChangeKey("Map", cInput.GetText("Map", 1), "JoystickButton9");
		
        cInput.ChangeKey("Target Select Up", cInput.GetText("Target Select Up", 1), "Joy1 Axis 4-");
        cInput.ChangeKey("Target Select Down", cInput.GetText("Target Select Down", 1), "Joy1 Axis 4+");
        cInput.ChangeKey("Target Select Left", cInput.GetText("Target Select Left", 1), "Joy1 Axis 3-");
        cInput.ChangeKey("Target Select Right", cInput.GetText("Target Select Right", 1), "Joy1 Axis 3+");
    }
    
    /// <summary>
    /// Same bindings as the Windows Logitech preset.
    /// </summary>
    public void ApplyDefaultLogitechPadControlsMac()
    {
        cInput.ChangeKey("Move Up", cInput.GetText("Move Up", 1), "Joy1 Axis 2-");
        cInput.ChangeKey("Move Down", cInput.GetText("Move Down", 1), "Joy1 Axis 2+");
        cInput.ChangeKey("Move Left", cInput.GetText("Move Left", 1), "Joy1 Axis 1-");
        cInput.ChangeKey("Move Right", cInput.GetText("Move Right", 1), "Joy1 Axis 1+");

        cInput.ChangeKey("Use Slot A", cInput.GetText("Use Slot A", 1), "JoystickButton1");
        cInput.ChangeKey("Use Slot B", cInput.GetText("Use Slot B", 1), "JoystickButton2");
        cInput.ChangeKey("Interact", cInput.GetText("Interact", 1), "JoystickButton0");
        cInput.ChangeKey("Lock On", cInput.GetText("Lock On", 1), "JoystickButton6");

        cInput.ChangeKey("Hot Key 1", cInput.GetText("Hot Key 1", 1), "None");
        cInput.ChangeKey("Hot Key 2", cInput.GetText("Hot Key 2", 1), "None");
        cInput.ChangeKey("Hot Key 3", cInput.GetText("Hot Key 3", 1), "None");
        cInput.ChangeKey("Hot Key 4", cInput.GetText("Hot Key 4", 1), "None");
        cInput.ChangeKey("Hot Key 5", cInput.GetText("Hot Key 5", 1), "None");
        cInput.ChangeKey("Hot Key 6", cInput.GetText("Hot Key 6", 1), "None");
        cInput.ChangeKey("Hot Key 7", cInput.GetText("Hot Key 7", 1), "None");
        cInput.ChangeKey("Hot Key 8", cInput.GetText("Hot Key 8", 1), "None");
        cInput.ChangeKey("Hot Key 9", cInput.GetText("Hot Key 9", 1), "None");
        cInput.ChangeKey("Hot Key 10", cInput.GetText("Hot Key 10", 1), "None");
		
		cInput.ChangeKey("Cycle B Up", cInput.GetText("Cycle B Up", 1), "JoystickButton5");
		cInput.ChangeKey("Cycle B Down", cInput.GetText("Cycle B Down", 1), "JoystickButton4");
		
		cInput.ChangeKey("Equip Fireball", cInput.GetText("Equip Fireball", 1), "Joy1 Axis 5-");
		cInput.ChangeKey("Equip Blade", cInput.GetText("Equip Blade", 1), "Joy1 Axis 6+");
		cInput.ChangeKey("Equip Lightning", cInput.GetText("Equip Lightning", 1), "Joy1 Axis 5+");
		cInput.ChangeKey("Equip Ice", cInput.GetText("Equip Ice", 1), "Joy1 Axis 6-");
		cInput.ChangeKey("Cycle Ability", cInput.GetText("Cycle Ability", 1), "JoystickButton7");

        cInput.ChangeKey("Inventory", cInput.GetText("Inventory", 1), "JoystickButton3");
        cInput.ChangeKey("Pause", cInput.GetText("Pause", 1), "JoystickButton8");

        cInput.ChangeKey("Menu Confirm", cInput.GetText("Menu Confirm", 1), "JoystickButton0");
        cInput.ChangeKey("Menu Cancel", cInput.GetText("Menu Cancel", 1), "JoystickButton1");

        cInput.ChangeKey("Map", cInput.GetText("Map", 1), "JoystickButton9");
		
        cInput.ChangeKey("Target Select Up", cInput.GetText("Target Select Up", 1), "Joy1 Axis 4-");
        cInput.ChangeKey("Target Select Down", cInput.GetText("Target Select Down", 1), "Joy1 Axis 4+");
        cInput.ChangeKey("Target Select Left", cInput.GetText("Target Select Left", 1), "Joy1 Axis 3-");
        cInput.ChangeKey("Target Select Right", cInput.GetText("Target Select Right", 1), "Joy1 Axis 3+");
    }
    
    /// <summary>
    /// Applies the Windows PS3 layout only.
    /// </summary>
    public void ApplyDefaultPS3Controls()
    {
        ApplyDefaultPS3ControlsWindows();
    }
    
    /// <summary>
    /// Same bindings as ApplyDefaultPS3ControlsWindows.
    /// </summary>
    public void ApplyDefaultPS3ControlsMac()
    {
        cInput.ChangeKey("Move Up", cInput.GetText("Move Up", 1), "Joy1 Axis 2-");
        cInput.ChangeKey("Move Down", cInput.GetText("Move Down", 1), "Joy1 Axis 2+");
        cInput.ChangeKey("Move Left", cInput.GetText("Move Left", 1), "Joy1 Axis 1-");
        cInput.ChangeKey("Move Right", cInput.GetText("Move Right", 1), "Joy1 Axis 1+");

        cInput.ChangeKey("Use Slot A", cInput.GetText("Use Slot A", 1), "JoystickButton2");
        cInput.ChangeKey("Use Slot B", cInput.GetText("Use Slot B", 1), "JoystickButton1");
        cInput.ChangeKey("Interact", cInput.GetText("Interact", 1), "JoystickButton3");
        cInput.ChangeKey("Lock On", cInput.GetText("Lock On", 1), "JoystickButton6");

        cInput.ChangeKey("Hot Key 1", cInput.GetText("Hot Key 1", 1), "None");
        cInput.ChangeKey("Hot Key 2", cInput.GetText("Hot Key 2", 1), "None");
        cInput.ChangeKey("Hot Key 3", cInput.GetText("Hot Key 3", 1), "None");
        cInput.ChangeKey("Hot Key 4", cInput.GetText("Hot Key 4", 1), "None");
        cInput.ChangeKey("Hot Key 5", cInput.GetText("Hot Key 5", 1), "None");
        cInput.ChangeKey("Hot Key 6", cInput.GetText("Hot Key 6", 1), "None");
        cInput.ChangeKey("Hot Key 7", cInput.GetText("Hot Key 7", 1), "None");
        cInput.ChangeKey("Hot Key 8", cInput.GetText("Hot Key 8", 1), "None");
        cInput.ChangeKey("Hot Key 9", cInput.GetText("Hot Key 9", 1), "None");
        cInput.ChangeKey("Hot Key 10", cInput.GetText("Hot Key 10", 1), "None");
		
		cInput.ChangeKey("Cycle B Up", cInput.GetText("Cycle B Up", 1), "JoystickButton5");
		cInput.ChangeKey("Cycle B Down", cInput.GetText("Cycle B Down", 1), "JoystickButton4");
		
		cInput.ChangeKey("Equip Fireball", cInput.GetText("Equip Fireball", 1), "Joy1 Axis 6-");
		cInput.ChangeKey("Equip Blade", cInput.GetText("Equip Blade", 1), "Joy1 Axis 7+");
		cInput.ChangeKey("Equip Lightning", cInput.GetText("Equip Lightning", 1), "Joy1 Axis 6+");
		cInput.ChangeKey("Equip Ice", cInput.GetText("Equip Ice", 1), "Joy1 Axis 7-");
		cInput.ChangeKey("Cycle Ability", cInput.GetText("Cycle Ability", 1), "JoystickButton7");

        cInput.ChangeKey("Inventory", cInput.GetText("Inventory", 1), "JoystickButton0");
        cInput.ChangeKey("Pause", cInput.GetText("Pause", 1), "JoystickButton10");

        cInput.ChangeKey("Menu Confirm", cInput.GetText("Menu Confirm", 1), "JoystickButton1");
        cInput.ChangeKey("Menu Cancel", cInput.GetText("Menu Cancel", 1), "JoystickButton2");

        cInput.ChangeKey("Map", cInput.GetText("Map", 1), "JoystickButton8");
		
        cInput.ChangeKey("Target Select Up", cInput.GetText("Target Select Up", 1), "Joy1 Axis 5-");
        cInput.ChangeKey("Target Select Down", cInput.GetText("Target Select Down", 1), "Joy1 Axis 5+");
        cInput.ChangeKey("Target Select Left", cInput.GetText("Target Select Left", 1), "Joy1 Axis 4-");
        cInput.ChangeKey("Target Select Right", cInput.GetText("Target Select Right", 1), "Joy1 Axis 4+");
    }
    
    /// <summary>
    /// PS3 layout: Menu Confirm and Menu Cancel sit on buttons 1 and 2, and Inventory on button 0.
    /// IsXbox360Preset therefore reads false after this preset.
    /// </summary>
    public void ApplyDefaultPS3ControlsWindows()
    {
        cInput.ChangeKey("Move Up", cInput.GetText("Move Up", 1), "Joy1 Axis 2-");
        cInput.ChangeKey("Move Down", cInput.GetText("Move Down", 1), "Joy1 Axis 2+");
        cInput.ChangeKey("Move Left", cInput.GetText("Move Left", 1), "Joy1 Axis 1-");
        cInput.ChangeKey("Move Right", cInput.GetText("Move Right", 1), "Joy1 Axis 1+");

        cInput.ChangeKey("Use Slot A", cInput.GetText("Use Slot A", 1), "JoystickButton2");
        cInput.ChangeKey("Use Slot B", cInput.GetText("Use Slot B", 1), "JoystickButton1");
        cInput.ChangeKey("Interact", cInput.GetText("Interact", 1), "JoystickButton3");
        cInput.ChangeKey("Lock On", cInput.GetText("Lock On", 1), "JoystickButton6");

        cInput.ChangeKey("Hot Key 1", cInput.GetText("Hot Key 1", 1), "None");
        cInput.ChangeKey("Hot Key 2", cInput.GetText("Hot Key 2", 1), "None");
        cInput.ChangeKey("Hot Key 3", cInput.GetText("Hot Key 3", 1), "None");
        cInput.ChangeKey("Hot Key 4", cInput.GetText("Hot Key 4", 1), "None");
        cInput.ChangeKey("Hot Key 5", cInput.GetText("Hot Key 5", 1), "None");
        cInput.ChangeKey("Hot Key 6", cInput.GetText("Hot Key 6", 1), "None");
        cInput.ChangeKey("Hot Key 7", cInput.GetText("Hot Key 7", 1), "None");
        cInput.ChangeKey("Hot Key 8", cInput.GetText("Hot Key 8", 1), "None");
        cInput.ChangeKey("Hot Key 9", cInput.GetText("Hot Key 9", 1), "None");
        cInput.ChangeKey("Hot Key 10", cInput.GetText("Hot Key 10", 1), "None");
		
		cInput.ChangeKey("Cycle B Up", cInput.GetText("Cycle B Up", 1), "JoystickButton5");
		cInput.ChangeKey("Cycle B Down", cInput.GetText("Cycle B Down", 1), "JoystickButton4");
		
		cInput.ChangeKey("Equip Fireball", cInput.GetText("Equip Fireball", 1), "Joy1 Axis 6-");
		cInput.ChangeKey("Equip Blade", cInput.GetText("Equip Blade", 1), "Joy1 Axis 7+");
		cInput.ChangeKey("Equip Lightning", cInput.GetText("Equip Lightning", 1), "Joy1 Axis 6+");
		cInput.ChangeKey("Equip Ice", cInput.GetText("Equip Ice", 1), "Joy1 Axis 7-");
		cInput.ChangeKey("Cycle Ability", cInput.GetText("Cycle Ability", 1), "JoystickButton7");

        cInput.ChangeKey("Inventory", cInput.GetText("Inventory", 1), "JoystickButton0");
        cInput.ChangeKey("Pause", cInput.GetText("Pause", 1), "JoystickButton10");

        cInput.ChangeKey("Menu Confirm", cInput.GetText("Menu Confirm", 1), "JoystickButton1");
        cInput.ChangeKey("Menu Cancel", cInput.GetText("Menu Cancel", 1), "JoystickButton2");

        cInput.ChangeKey("Map", cInput.GetText("Map", 1), "JoystickButton8");
		
        cInput.ChangeKey("Target Select Up", cInput.GetText("Target Select Up", 1), "Joy1 Axis 5-");
        cInput.ChangeKey("Target Select Down", cInput.GetText("Target Select Down", 1), "Joy1 Axis 5+");
        cInput.ChangeKey("Target Select Left", cInput.GetText("Target Select Left", 1), "Joy1 Axis 4-");
        cInput.ChangeKey("Target Select Right", cInput.GetText("Target Select Right", 1), "Joy1 Axis 4+");
    }
    
    /// <summary>
    /// Walks every cInput entry by index, sets its secondary to None and passes its current primary
    /// back. This strips every joystick binding, axis-based ones included, and keeps keyboard and
    /// mouse ones. Column 0 of GetText is the entry's name.
    /// </summary>
    public void RemoveGamepadControls()
    {
        for (int i = 0; i < cInput.length; i++) {          
            string name = cInput.GetText(i, 0);
            string keyOne = cInput.GetText(i, 1);
            cInput.ChangeKey(name, keyOne, "None");
        }
    }
#endregion
    
#region Update
    /// <summary>
    /// Runs once per frame. Mouse and trigger history are updated first and unconditionally, so the
    /// comparisons they feed stay exactly one frame apart even while menus are open.
    /// </summary>
    private void Update()
    {
        _previousMousePos = _currentMousePos;
        _currentMousePos = Input.mousePosition;
        
        UpdateXbox360TriggerState();
        
        // The stillness check runs only while no level or zone is loading, input is disallowed, no
        // timeline plays, a player exists and no panel is open. Any other frame resets the timer.
        if (!Application.isLoadingLevel && !RNRGameManager.IsReloadingZone && !IsAllowInput 
            && !AnimatorTimeline.isPlaying && GlobalData.Player != null && (ActivePanels.Count == 0))
        {
            // With the debug console open in a debug build, Update returns here, so neither menu
            // nor gameplay input is handled that frame.
            if (Debug.isDebugBuild && GlobalData.DebugConsole != null && GlobalData.DebugConsole.IsConsoleOpen) {
                return;
            }
            
            var playerPos = GlobalData.Player.transform.position;
            // Converting to Vector2 ignores depth, so only x and y movement restarts the timer. At
            // 60 frames per second with the player standing still, the zone reloads after roughly
            // 8 seconds, about 480 frames.
            if (Vector2.Distance(playerPos, _previousPlayerPos) < 0.1f) {
                _playerStillTimer += Time.deltaTime;
            } else {
                _playerStillTimer = 0;
            }
    
            if (_playerStillTimer > LoadTimeoutLength) {
                RNRGameManager.ReloadZoneFromBlackout();
                _playerStillTimer = 0;
            } 
            
            _previousPlayerPos = playerPos;
        } else {
            _playerStillTimer = 0;
        }
        
        // Menus take priority: with any panel open, gameplay input is skipped for the whole frame.
        // Otherwise gameplay input also needs no timeline playing and IsAllowInput set.
        if (ActivePanels.Count > 0) {
            HandleMenuInput();
        } else if (!AnimatorTimeline.isPlaying && IsAllowInput) {
            HandleGameplayInput();
        }
    }
    
    /// <summary>
    /// Rounds the raw trigger axes to whole numbers, so 0.4 counts as 0 and 0.6 as 1. It keeps one
    /// previous and one current value per trigger.
    /// </summary>
    private void UpdateXbox360TriggerState()
    {
        _previousLTAxis = _currentLTAxis;
        _previousRTAxis = _currentRTAxis;
        
        // Axes 9 and 10 are the ones the Windows Xbox preset binds to Lock On and Cycle Ability.
        _currentLTAxis = Mathf.RoundToInt(Input.GetAxisRaw("Joy1 Axis 9"));
        _currentRTAxis = Mathf.RoundToInt(Input.GetAxisRaw("Joy1 Axis 10"));
    }
    
    /// <summary>
    /// Only the top panel, the last list entry, receives input. A null entry is removed instead of
    /// handled. An inactive top panel ignores input for the frame.
    /// </summary>
    private void HandleMenuInput()
    {
        var activePanel = ActivePanels[ActivePanels.Count - 1];
        if (activePanel != null) {
            if (!activePanel.IsActive) {
                return;
            }
            
            // Order matters here. Keyboard or stick navigation runs first, then mouse hover may
            // override the selection, and confirm and cancel act on whatever is selected after
            // both.
            HandleMenuNavigationInput(activePanel);
            HandleMouseNavigation(activePanel);
            HandleMenuActionInput(activePanel);
            
            // Checked again because the confirm and cancel handlers may close the panel, and
            // Unity's equality reports a destroyed object as null.
            if (activePanel != null) {
                activePanel.HandleCustomInput();
            }
        } else {
            RemoveMenuPanel(activePanel);
        }
    }
    
    /// <summary>
    /// Turns a held direction into single menu moves with key repeat. A fresh press fires at once.
    /// While the direction is held, further moves fire once real time since the first press exceeds
    /// 0.5, then 0.6, then 0.7 seconds with the default timings, so after the first delay it
    /// repeats every 0.1 seconds. Real time keeps repeats working when the game is paused and the
    /// time scale is zero.
    /// </summary>
    private void HandleMenuNavigationInput(RNRMenuPanel aActivePanel)
    {
        Vector2 navigationDirection = GetMovement();
        if (navigationDirection == Vector2.zero) {
            navigationDirection = GetFallbackNavigationInput(); //If joystick not connected somehow... fallback to arrow keys for menu navigation
        }
        
        // Below 0.15 the direction counts as released and all repeat state resets, so the next
        // push fires immediately.
        if (navigationDirection.magnitude < 0.15f) {
            _directionPressed = false;
            _isRepeatPress = false;
            _repeatCount = 0;
        }
        
        if (_directionPressed && Time.realtimeSinceStartup - _directionPressTime > 
            ButtonRepeatTimeInitial + (ButtonRepeatTimeSubsequent * _repeatCount)) {
            _isRepeatPress = true;
        }
        
        // Skips frames where a direction is still held but its repeat time has not come, and
        // frames with no direction.
        if ((_directionPressed && !_isRepeatPress) || 
            (navigationDirection.magnitude < 0.15f))
        {
            return;
        }
        
        // The angle is split into four bands of 90 degrees: above 315 or below 45 is right, above
        // 225 is down, above 135 is left, and anything else is up. Exact boundaries fall to the
        // later branch, so 45 reads as up and 315 as down.
        float pressAngle = UnityHelper.Vector2ToAngle(navigationDirection); 
        
        if (pressAngle > 315 || pressAngle < 45) {
            aActivePanel.OnMenuRight();
            LogDirectionPress();
        } else if (pressAngle > 225) {
            aActivePanel.OnMenuDown();
            LogDirectionPress();
        } else if (pressAngle > 135) {
            aActivePanel.OnMenuLeft();
            LogDirectionPress();
        } else {
            aActivePanel.OnMenuUp();
            LogDirectionPress();
        }
    }
    
    /// <summary>
    /// Arrow keys as a second source. Opposite keys cancel each other, and a diagonal gives a
    /// vector of length about 1.41, which still passes the 0.15 threshold.
    /// </summary>
    private Vector2 GetFallbackNavigationInput()
    {
        Vector2 movement = Vector2.zero;
        if (Input.GetKey(KeyCode.UpArrow)) { movement.y += 1; }
        if (Input.GetKey(KeyCode.DownArrow)) { movement.y -= 1; }
        if (Input.GetKey(KeyCode.RightArrow)) { movement.x += 1; }
        if (Input.GetKey(KeyCode.LeftArrow)) { movement.x -= 1; }
        return movement;
    }
    
    /// <summary>
    /// Selects the menu item under the cursor only on frames the mouse actually moved, only for
    /// items in this panel, and only when the panel allows selection changes. A resting cursor
    /// therefore never undoes keyboard navigation.
    /// </summary>
    private void HandleMouseNavigation(RNRMenuPanel aActivePanel)
    {
        RaycastHit hit;
        if (MouseMoved && Physics.Raycast(UICamera.ScreenPointToRay(Input.mousePosition), out hit, (1 << _guiLayer)))
        {
            RNRMenuItem item = hit.transform.GetComponent<RNRMenuItem>();
            if (item != null && aActivePanel.SelectedItem != item && aActivePanel.MenuItems.Contains(item)
                && aActivePanel.IsAllowSelectionChange)
            {
                aActivePanel.SelectMenuItem(item);
            }
        }
    }
    
    /// <summary>
    /// Confirm happens on release, and only when the selected item is the one recorded as pressed.
    /// A release with no matching press on this selection is ignored, such as the release of the
    /// button that opened the panel, since AddMenuPanel clears the pressed item. Mouse clicks count
    /// only when the item under the cursor is the selected one.
    /// </summary>
    private void HandleMenuActionInput(RNRMenuPanel aActivePanel)
    {
        RNRMenuItem hoverItem = null;
        
        RaycastHit hit;
        if (Physics.Raycast(UICamera.ScreenPointToRay(Input.mousePosition), out hit, (1 << _guiLayer))) {
            hoverItem = hit.transform.GetComponent<RNRMenuItem>();
        }
        
        // The release check runs before the press check. A press and release within the same frame
        // therefore do not confirm that frame; the press is only recorded.
        if (GetMenuConfirmButtonUp() || (Input.GetMouseButtonUp(0) && hoverItem == aActivePanel.SelectedItem))
        {
            if (aActivePanel.SelectedItem != null && _pressedItem == aActivePanel.SelectedItem)
            {
                aActivePanel.OnMenuConfirm();
                // Returning here skips the press and cancel checks, so one frame cannot both
                // confirm and cancel.
                return;
            }
        }
        
        if (GetMenuConfirmButtonDown() || (Input.GetMouseButtonDown(0) && hoverItem == aActivePanel.SelectedItem)) {
            _pressedItem = aActivePanel.SelectedItem;
        }
    
        // Cancel fires on release of Menu Cancel alone and does not check the pressed item.
        if (GetMenuCancelButtonUp()) {
            aActivePanel.OnMenuCancel();
        }
    }
    
    /// <summary>
    /// Records the real-time start of a hold only on its first move, so repeat timing is measured
    /// from the original press. Each repeat raises the count, which lengthens the next threshold by
    /// ButtonRepeatTimeSubsequent.
    /// </summary>
    private void LogDirectionPress()
    {
        if (!_directionPressed) {
            _directionPressTime = Time.realtimeSinceStartup;
            _directionPressed = true;
        }
        
        if (_isRepeatPress) {
            _repeatCount++;
            _isRepeatPress = false;
        }
    }
    
    /// <summary>
    /// Applies this frame's typed characters to a string and returns the result. An input of
    /// exactly one backspace removes the last character, so "abc" becomes "ab". Anything else,
    /// including several characters typed in one frame, is appended unchanged.
    /// </summary>
    public string HandleTextFieldInput(string aBaseString)
    {
        string newString = aBaseString;
        string toAppend = Input.inputString;
        if (Input.inputString == "\b" && newString.Length > 0) { 
            newString = newString.Remove(newString.Length - 1);
        } else {
            newString += toAppend;
        }
        return newString;
    }
#endregion
    
#region Gameplay Input
    /// <summary>
    /// Runs gameplay handling in a fixed order. Nothing is handled while the player is missing, has
    /// zero health, is in the Death or Teleport state, or a timeline plays. Opening a pause,
    /// inventory or map menu uses up the frame. That check is skipped while on a ladder, so those
    /// menus cannot open mid-climb.
    /// </summary>
    private void HandleGameplayInput()
    {
        if (_player == null) {
            _player = GlobalData.Player;
        }
        
        if (_player == null || _player.Health == 0 || _player.CurrentAnimationState.Name == "Death" 
            || _player.CurrentAnimationState.Name == "Teleport" || AnimatorTimeline.isPlaying) {
            return;
        }
        
        if (_currentLadder == null && HandleGamestateInput() == true) {
            return;
        }
        
        // Stunned or frozen players get only wiggle input, and speed is not set on these frames.
        if (_player.IsStunnedOrFrozen) {
            HandleStunInput();
            return;
        }
        
        // Off a ladder, every gameplay handler runs each frame. On a ladder only ladder movement
        // runs, so items, targeting, hotkeys and interaction are unavailable while climbing.
        if (_currentLadder == null) {
            HandleMovementInput();
            HandleTargetToggleInput();    
            HandleItemInput();        
            HandleHotkeyInput();
            HandleManipulationInput();
        } else {
            HandleLadderInput();
        }
        
        // Runs last, so speed reflects the item and ladder state left by the handlers above.
        SetPlayerSpeed();
    }
    
    /// <summary>
    /// Each new press of any action listed in AnyKeyPressed wiggles once, alternating sides.
    /// Holding a key does not repeat the wiggle.
    /// </summary>
    private void HandleStunInput()
    {
        if (AnyKeyPressed) {
            _player.StunWiggle(StunFreezeWiggle, _isWiggleLeft);
            _isWiggleLeft = !_isWiggleLeft;
        }
    }
    
    /// <summary>
    /// Returns true when it opened a menu, so the caller stops handling the frame. Pause is checked
    /// before inventory and inventory before map, so at most one menu opens per frame.
    /// </summary>
    private bool HandleGamestateInput()
    {
        if (GetPauseButtonUp()) {
            RNRGameManager.OpenPauseMenu();
            return true;
        }
        
        if (GetInventoryButtonUp()) {
            RNRGameManager.OpenInventoryMenu(string.Empty);
            return true;
        }
        
        if (GetMapButtonUp()) {
            RNRGameManager.OpenMapMenu(string.Empty);
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Movement is blocked while placing an item, or while slot B is in use during any Big Cast
    /// state. Facing then prefers the current target. With no target, twin-stick mode faces along
    /// the target-select stick.
    /// </summary>
    private void HandleMovementInput()
    {
        if (_player.CurrentAnimationState.Name == "Place Item" || 
            ((_player.Inventory.IsSlotBUse) && 
                _player.CurrentAnimationState.Name.Contains("Big Cast"))) { // Can't move while using fireball
            return;
        }
        
        if (!_player.IsInteracting) {
            _player.Move(GetMovement());
        }
        
        if (_player.TargetHandler.CurrentTarget != null && _player.Health > 0 &&
            _player.CurrentAnimationState.Name != "Death") 
        {
            // Facing is the vector from the player's visual center to the target's position.
            _player.SetDesiredFacingDirection(_player.TargetHandler.CurrentTarget.transform.position - _player.VisualCenter.position);
        } else if (GlobalData.IsTwinStickMode && GetTargetSwapDirection() != Vector2.zero) {
            _player.SetDesiredFacingDirection(GetTargetSwapDirection());
        }
    }
    
    /// <summary>
    /// Targeting lasts as long as Lock On is held. It begins on the first held frame, directional
    /// selection runs on every held frame, and targeting ends on the first frame the button is up.
    /// </summary>
    private void HandleTargetToggleInput() 
    {
        if (_player.Health <= 0) {
            return;
        }
        
        if (GetTargetLockButton()) {
            if (!_player.TargetHandler.IsTargeting) {
                _player.TargetHandler.BeginTargeting();
            }
            
            HandleTargetSelectInput(_player);
        } else { // Just let go of lock button
            if (_player.TargetHandler.IsTargeting) {
                _player.TargetHandler.EndTargeting();
            }
        }
    }
    
    /// <summary>
    /// Fires one directional selection per stick flick, only when the stick goes from under 0.25 to
    /// over it. For example, 0.1 followed by 0.6 selects, but 0.6 followed by 0.9 does not. While
    /// either slot is in use, nothing is selected and the stored previous value stays as it was.
    /// </summary>
    private void HandleTargetSelectInput(RNRPlayer aPlayer)
    {
        if (aPlayer.Inventory.IsSlotAUse || aPlayer.Inventory.IsSlotBUse) {
            return;
        }
        _twinStickInput = GetTargetSwapDirection();
        // dead zone on the stick to hold for a frame
        if (_twinStickInput.magnitude > TargetSelectDeadZone && _previousTwinStickInput.magnitude < TargetSelectDeadZone)
        {
            aPlayer.TargetHandler.SelectTargetInDirection(_twinStickInput);
        }
        _previousTwinStickInput = _twinStickInput;
    }
    
    private void HandleItemInput() 
    {
        // Item use is blocked while interacting or while a shield is out.
        if (_player.IsInteracting || _player.Shield != null) {
            return;
        }
        
        // Slot A Item
        HandleSlotAItem();
        
        // Slot B Item
        HandleSlotBItem();
    }
    
    private void HandleSlotAItem()
    {
        // Release, press and hold are exclusive and checked in this order. On the frame the button
        // comes up, the item is ended rather than used again.
        if (GetSlotAButtonUp()) {
            _player.Inventory.EndSlotAItem();
        } else if (GetSlotAButtonDown()) {
            _player.Inventory.BeginSlotAItem();
        } else if (GetSlotAButton()) {
            _player.Inventory.UseSlotAItem();
        }
    }
    
    private void HandleSlotBItem()
    {
        if (GetSlotBButtonUp()) {
            _player.Inventory.EndSlotBItem();
        } else if (GetSlotBButtonDown()) {
            // Starting slot B first ends a fireball held in slot A.
            INVFireball fireball = _player.Inventory.SlotAItem as INVFireball;
            if (fireball != null) {
                fireball.EndFireballUse();
            }
            _player.Inventory.BeginSlotBItem();
        } else if (GetSlotBButton()) {
            _player.Inventory.UseSlotBItem();
        }
    }
    
    private void HandleHotkeyInput()
    {
        HandleHotkeySelection();
        HandleItemToggleInput();
        HandleAbilityEquipInput();
    }
    
    /// <summary>
    /// Hotkey slot i reads the action Hot Key i+1, so slot 0 uses Hot Key 1 and slot 9 uses Hot Key
    /// 10, bound to the 0 key. Abilities go to slot A and any other item to slot B. Empty slots do
    /// nothing.
    /// </summary>
    private void HandleHotkeySelection()
    {
        string keyPressBase = "Hot Key ";
        for (int index = 0; index < _player.Inventory.HotkeyItems.Length; index++)
        {
            string buttonName = keyPressBase + (index + 1).ToString();
            INVUsableItem hotkeyItem = _player.Inventory.HotkeyItems[index];
            if (cInput.GetKeyDown(buttonName) && hotkeyItem != null)
            {
                INVAbility ability = hotkeyItem as INVAbility;
                if (ability != null) {
                    _player.Inventory.SelectSlotAItem(hotkeyItem.Name);
                } else {
                    _player.Inventory.SelectSlotBItem(hotkeyItem.Name);
                }
            }
        }
    }
    
    /// <summary>
    /// Several cycle inputs can fire in one frame, and each applies in turn. Wheel up steps the
    /// ability order backward; wheel down and Cycle Ability step it forward.
    /// </summary>
    private void HandleItemToggleInput()
    {
        if (GetCycleSlotBUpButtonDown()) {
            CycleSlotBRight();
        }
        
        if (GetCycleSlotBDownButtonDown()) {
            CycleSlotBLeft();
        }
        
		if (cInput.GetKeyDown("Mouse Wheel Up")) {
            CycleAbility(-1);
		}
		
		if (cInput.GetKeyDown("Mouse Wheel Down")) {
            CycleAbility(1);
		}
		
		if (GetCycleAbilityButtonDown()) {
            CycleAbility(1);
        }
    }
    
    /// <summary>
    /// Equip buttons are read as held, not newly pressed. Comparing against the slot A item's name
    /// keeps a held button from reselecting an ability that is already equipped. The name is
    /// captured once, before any of the four checks run.
    /// </summary>
    private void HandleAbilityEquipInput()
    {
        string currentItem = string.Empty;
        // currentItem stays empty when slot A is empty, so any held equip button can fire.
        if (GlobalData.Player.Inventory.SlotAItem != null) {
            currentItem = GlobalData.Player.Inventory.SlotAItem.Name;
        }
        
        if (GetEquipFireballButtonDown(currentItem)) {
            GlobalData.Player.Inventory.SelectSlotAItem("Fireball");
        }
        
        if (GetEquipBladeButtonDown(currentItem)) {
            GlobalData.Player.Inventory.SelectSlotAItem("Black Blade");
        }
        
        if (GetEquipLightningButtonDown(currentItem)) {
            GlobalData.Player.Inventory.SelectSlotAItem("Lightning");
        }
        
        if (GetEquipIceButtonDown(currentItem)) {
            GlobalData.Player.Inventory.SelectSlotAItem("Ice Shot");
        }
    }
    
    /// <summary>
    /// Moves slot B to the next consumable in the hotkey bar, wrapping around, and skips slots
    /// holding anything else. Starting from -1 when slot B's item is not hotkeyed makes the first
    /// index tried 0. With 10 slots and the current item in slot 9, (9 + 1) % 10 gives 0, so the
    /// scan continues from the start. If no consumable turns up within the attempts, nothing
    /// changes.
    /// </summary>
    private void CycleSlotBRight()
    {
        RNRInventory inventory = GlobalData.Player.Inventory;
        INVUsableItem itemInSlotB = inventory.SlotBItem;
        int itemIndex = GetIndexIfHotkeyed(inventory, itemInSlotB, -1);
        INVConsumable nextHotkeyItem = null;

        int toAttempt = 10; // this prevents infinite looping
        
        for (int i = 0; i < toAttempt; i++) {
            itemIndex = (itemIndex + 1) % inventory.HotkeyItems.Length;
            nextHotkeyItem = inventory.HotkeyItems[itemIndex] as INVConsumable;
            if (nextHotkeyItem != null) {
                inventory.SelectSlotBItem(nextHotkeyItem.Name);
                // The bar indicator is shown on the slot index that was chosen.
                GlobalData.UIManager.InventoryUI.ShowIndicatorOnItem(itemIndex);
                return;
            }
        }
    }
    
    /// <summary>
    /// Mirror of CycleSlotBRight, stepping backward. Starting from 0 when the item is not hotkeyed
    /// makes the first decrement wrap to the last slot. A hotkeyed item at index 0 likewise wraps
    /// to the end.
    /// </summary>
    private void CycleSlotBLeft()
    {
        RNRInventory inventory = GlobalData.Player.Inventory;
        INVUsableItem itemInSlotB = inventory.SlotBItem;
        int itemIndex = GetIndexIfHotkeyed(inventory, itemInSlotB, 0);
        INVConsumable nextHotkeyItem = null;
        
        int toAttempt = 10; // this prevents infinite looping
        
        for (int i = 0; i < toAttempt; i++) {
            itemIndex--;
            if (itemIndex < 0) {
                itemIndex = inventory.HotkeyItems.Length - 1;
            }
            nextHotkeyItem = inventory.HotkeyItems[itemIndex] as INVConsumable;
            if (nextHotkeyItem != null) {
                inventory.SelectSlotBItem(nextHotkeyItem.Name);
                GlobalData.UIManager.InventoryUI.ShowIndicatorOnItem(itemIndex);
                return;
            }
        }
    }
    
    /// <summary>
    /// Finds the first hotkey slot whose item has the same name as aItem. A null item or no match
    /// returns aStartIndex, which the cycle methods use to choose where scanning begins.
    /// </summary>
    private int GetIndexIfHotkeyed(RNRInventory aInventory, INVUsableItem aItem, int aStartIndex)
    {
        if (aItem != null) {
            for (int index = 0; index < aInventory.HotkeyItems.Length; index++) {
                INVUsableItem hotkeyedItem = aInventory.HotkeyItems[index];
                if (hotkeyedItem != null) {
                    if (aItem.Name == hotkeyedItem.Name) {
                        return index;
                    }
                }
            }
        }
        
        return aStartIndex;
    }
    
    /// <summary>
    /// Steps slot A through _itemsInOrder by aNotches, wrapping from 3 to 0 and from 0 to 3, until
    /// it reaches an ability the inventory contains. Nothing happens while a slot is in use or with
    /// one ability or fewer. Example: Lightning equipped at index 2, Ice Shot not owned, aNotches
    /// 1. Index 3 is skipped, the search wraps to 0, and Fireball is selected. If the current name
    /// is not in the list, the search starts from -1.
    /// </summary>
    private void CycleAbility(int aNotches)
    {
        RNRPlayer player = GlobalData.Player;
        
        if (player.Inventory.IsSlotAUse || player.Inventory.IsSlotBUse) {
            return;
        }
        
        if (player.Inventory.Abilities.Count <= 1) {
            return;
        }
        
        int index = -1;
        for (int i = 0; i < _itemsInOrder.Length; i++) {
            if (_itemsInOrder[i] == GlobalData.Player.Inventory.SlotAItem.Name) {
                index = i;
                break;
            }
        }
        
        bool equipFound = false;
        while (!equipFound) {
            index += aNotches;
            if (index > 3) { 
                index = 0;
            } else if (index < 0) {
                index = 3;
            }
            
            var item = _itemsInOrder[index];
            if (player.Inventory.ContainsItem(item)) {
                player.Inventory.SelectSlotAItem(item);
                equipFound = true;
            }
        }
    }
    
    /// <summary>
    /// Comparison that orders abilities by hotkey slot. Abilities not on the bar get 100 and sort
    /// after every hotkeyed one. For example, a in slot 2 and b absent compares 2 against 100, so a
    /// comes first.
    /// </summary>
    private static int CompareHotkeyIndex(INVAbility a, INVAbility b)
    {
        int indexA = 100;
        int indexB = 100;
        RNRInventory inventory = GlobalData.Player.Inventory;
        for (int index = 0; index < inventory.HotkeyItems.Length; index++) {
            INVAbility hotkeyAbility = inventory.HotkeyItems[index] as INVAbility;
            if (hotkeyAbility != null) {
                if (hotkeyAbility.Name == a.Name) {
                    indexA = index;
                } else if (hotkeyAbility.Name == b.Name) {
                    indexB = index;
                }
            }
        }
        
        return indexA.CompareTo(indexB);
    }
    
    /// <summary>
    /// Interaction input is ignored during an active jump-down. Within a frame, release is handled
    /// before press and press before hold.
    /// </summary>
    private void HandleManipulationInput()
    {
        if (RNRJumpDownTrigger.ActiveTrigger != null && RNRJumpDownTrigger.ActiveTrigger.IsJumping) {
            return;
        }
    
        if (GetInteractButtonUp()) {
            _player.InteractionHandler.EndInteraction();
            if (_player.Shield != null) {
                // The shield object is destroyed and the reference cleared, so HandleItemInput
                // allows items again.
                GameObject.Destroy(_player.Shield.gameObject);
                _player.Shield = null;
                _player.SetAnimationState("Idle");
            }
        }
        
        if (GetInteractButtonDown()) {
            // Both item slots end before the interaction begins, so an item and an interaction
            // never start together.
            _player.Inventory.EndSlotAItem();
            _player.Inventory.EndSlotBItem();
            _player.InteractionHandler.BeginInteraction();
            
            if (_player.Inventory.HasShield) {
                if (_player.InteractionHandler.CurrentInteractionTarget == null || 
                    _player.InteractionHandler.CurrentInteractionTarget.IsShieldUsable) {
                    // The spawned shield's RNRShield component becomes the player's Shield. It
                    // appears only when there is no interaction target or the target allows
                    // shields, and it blocks item use in HandleItemInput until Interact is
                    // released.
                    var shieldObj = GameObject.Instantiate(GlobalData.Instance.ShieldPrefab, _player.VisualCenter.position, 
                                                            Quaternion.identity) as GameObject;
                    _player.SetAnimationState("Manipulate Idle");
                    _player.Shield = shieldObj.GetComponent<RNRShield>();
                }
            }
        }
        
        if (GetInteractButton()) {
            _player.InteractionHandler.UpdateInteraction();
        }
    }
    
    /// <summary>
    /// Picks the player's speed by priority. It is zero during any Big Cast state. Otherwise it is
    /// the ice shot's speed while the player has an active IceShot, then ladder speed. With both
    /// slots in use it is the faster item, so 12 and 20 give 20. Then comes the single slot in use,
    /// and failing all of these the walking speed.
    /// </summary>
    private void SetPlayerSpeed()
    {
        if (_player.CurrentAnimationState.Name == "Big Cast In" || 
            _player.CurrentAnimationState.Name == "Big Cast Loop" ||
            _player.CurrentAnimationState.Name == "Big Cast Out") {
            _player.SetSpeed(0);
            return;
        }
        
        float speed = WalkSpeed;
        
        if (_player.IceShot != null) {
            INVIceShot ice = GlobalData.Player.Inventory.GetItem("Ice Shot") as INVIceShot;
            speed = ice.MoveSpeed;
        } else if (_currentLadder != null) {
            speed = _currentLadder.IsTransitionLadder ? TransitionLadderSpeed : StairwayLadderSpeed;
        } else if (_player.Inventory.IsSlotAUse && _player.Inventory.IsSlotBUse) {
            speed = Mathf.Max(_player.Inventory.SlotAItem.MoveSpeed, _player.Inventory.SlotBItem.MoveSpeed);
        } else if (_player.Inventory.IsSlotAUse) {
            speed = _player.Inventory.SlotAItem.MoveSpeed;
        } else if (_player.Inventory.IsSlotBUse) {
            speed = _player.Inventory.SlotBItem.MoveSpeed;
        }
        
        _player.SetSpeed(speed);
    }
#endregion
    
#region Ladder functions
    /// <summary>
    /// Puts the player on a ladder and sets up everything the ladder frames rely on. The player's
    /// side of the ladder's centre decides the start facing and exit point. To the right of a
    /// horizontal ladder, or above a vertical one, the player faces toward Bottom and exits there;
    /// otherwise the player faces toward Top. It also ends player actions, starts the looping sound
    /// on the player, and may begin a fade.
    /// </summary>
    public void EnterLadder(RNRLadder aLadder)
    {
        _currentLadder = aLadder;
        enabled = true; //prevent disabling of input handler when ladder was entered via trigger

        _ladderExitForced = false;

        GlobalData.Player.SetAnimationState("Idle"); // Reset animation if cancelling out of one
        GlobalData.Player.EndAllPlayerActions(); // Stop updating item requests
        
        float ladderRange = 0;
        if (_currentLadder.IsHorizontalLadder) {
            if (GlobalData.Player.VisualCenter.position.x > _currentLadder.transform.position.x)
            {
                _ladderFacingStart = Vector3.left;
                _ladderExitPoint = _currentLadder.Bottom;
            } else {
                _ladderFacingStart = Vector3.right;
                _ladderExitPoint = _currentLadder.Top;
            }
            
            // Top must lie beyond Bottom along the ladder's axis; the range check in
            // HandleLadderInput makes the same assumption.
            ladderRange = _currentLadder.Top.x - _currentLadder.Bottom.x;
        } else {   
            if (GlobalData.Player.VisualCenter.position.y > _currentLadder.transform.position.y)
            {
                _ladderFacingStart = Vector3.down;
                _ladderExitPoint = _currentLadder.Bottom;
            } else {
                _ladderFacingStart = Vector3.up;
                _ladderExitPoint = _currentLadder.Top;
            }
            ladderRange = _currentLadder.Top.y - _currentLadder.Bottom.y;
        }
        
        // The ladder length is used as a number of seconds: on an automatic transition ladder, the
        // forced exit comes after that many seconds.
        _maxLadderTime = ladderRange;
        
        if (_currentLadder.IsLockFacing) {
            GlobalData.Player.ForceSetFacingDirection(_ladderFacingStart);
        }
        
        if (_currentLadder.IsSetPlayerZ) {
            GlobalData.Player.OffsetArtDepth(_currentLadder.PlayerZOffset.position.z);
        }
        
        // Auto-moving ladders set to EastWest or NorthSouth travel along the start facing; other
        // directions are cast to a CardinalDirection. Forced ladders always travel along the start
        // facing. Manual ladders leave _ladderMovement to be read from input each frame.
        if (_currentLadder.IsAutoMove) {
            if (_currentLadder.AutoMoveDirection == ForceMoveDirection.EastWest || 
                _currentLadder.AutoMoveDirection == ForceMoveDirection.NorthSouth) {
                _ladderMovement = _ladderFacingStart;
            } else {
                _ladderMovement = RNRHelper.CardinalDirectionToXYVector((CardinalDirection)_currentLadder.AutoMoveDirection);
            }
        } else if (_currentLadder.IsForceMovement) {
            _ladderMovement = _ladderFacingStart;
        }
        
        // The clip loops on the player's audio source until ExitLadder stops it.
        if (LadderSound != null) {
            _player.audio.clip = LadderSound;
            _player.audio.loop = true;
            _player.audio.Play();
        }
        
        // Only fade out if exiting to another zone
        if ((_ladderMovement == Vector3.up && _currentLadder.NorthExit != null) ||
            (_ladderMovement == Vector3.down && _currentLadder.SouthExit != null) ||
            (_ladderMovement == Vector3.left && _currentLadder.WestExit != null) ||
            (_ladderMovement == Vector3.right && _currentLadder.EastExit != null))
        {
            RNRGameManager.BeginFade(Color.black, 1, true, 
                                     _currentLadder.ScreenFadeSpeed);
        }
        
        // Horizontal example: with the ladder at y 5, the player at y 4 and an offset of 0.5, the
        // drift range is 5 - 4 + 0.5 = 1.5.
        if (_currentLadder.IsHorizontalLadder) {
            _driftStart = GlobalData.Player.transform.position.y;
            _driftRange = _currentLadder.transform.position.y - _driftStart + 
                          (float) _currentLadder.HorizontalYDriftOffset;
        } else {
            _driftStart = GlobalData.Player.transform.position.x;
            _driftRange = _currentLadder.transform.position.x - _driftStart;
        }
        
        // Start time for the forced-exit timer. Time.time is scaled, so the wait stretches under
        // slow motion and halts while paused.
        _ladderEnterTime = Time.time;
    }
    
    /// <summary>
    /// Leaves the ladder. If the travel direction has a matching exit transform, the player is
    /// moved there, the camera snaps, and a fade starts with 0 where EnterLadder passed 1. Ladder
    /// depth and state are then cleared, and the player's looping audio stops.
    /// </summary>
    public void ExitLadder()
    {
        bool movedPlayer = false;
        // Only exact unit directions match, so a manual ladder's partial tilt, such as 0.7 up,
        // does not move the player to an exit.
        if (_ladderMovement == Vector3.up && _currentLadder.NorthExit != null) {
            GlobalData.Player.transform.position = _currentLadder.NorthExit.position;
            movedPlayer = true;
        } else if (_ladderMovement == Vector3.down && _currentLadder.SouthExit != null) {
            GlobalData.Player.transform.position = _currentLadder.SouthExit.position;
            movedPlayer = true;
        } else if (_ladderMovement == Vector3.left && _currentLadder.WestExit != null) {
            GlobalData.Player.transform.position = _currentLadder.WestExit.position;
            movedPlayer = true;
        } else if (_ladderMovement == Vector3.right && _currentLadder.EastExit != null) {
            GlobalData.Player.transform.position = _currentLadder.EastExit.position;
            movedPlayer = true;
        }
        
        if (movedPlayer) {
            // The camera snaps to the new position before the fade begins.
            GlobalData.GameCamera.SnapToPlayer();
            RNRGameManager.BeginFade(Color.black, 0, true, 
                                     _currentLadder.ScreenFadeSpeed);
            
            // insideUnitSphere gives a point within radius 1, so the minion lands no farther than
            // MinDistanceToPlayer from the visual center, possibly offset in depth as well.
            if (GlobalData.Player.Minion != null) {
                GlobalData.Player.Minion.transform.position = 
                    GlobalData.Player.VisualCenter.position + UnityEngine.Random.insideUnitSphere * 
                    GlobalData.Player.Minion.MinDistanceToPlayer;
            }
        }
        
        if (_currentLadder.IsSetPlayerZ) {
            GlobalData.Player.ResetArtDepth();
        }
        
        // With the ladder cleared, HandleGameplayInput returns to the normal handlers on the next
        // frame.
        _currentLadder = null;
        _ladderExitForced = false;
        
        _player.audio.Stop();
    }
    
    /// <summary>
    /// Per-frame ladder logic. On automatic or forced transition ladders, once elapsed time reaches
    /// _maxLadderTime, the player is placed so the visual center sits 0.01 past the exit point
    /// along the travel direction. This lets the range check below call ExitLadder in the same
    /// frame.
    /// </summary>
    private void HandleLadderInput()
    {
        if (_currentLadder.IsTransitionLadder) {
            if (_currentLadder.IsAutoMove || _currentLadder.IsForceMovement) {
                if (!_ladderExitForced && Time.time - _ladderEnterTime >= _maxLadderTime) {
                    // Subtracting the visual center's local offset makes the visual center, not
                    // the transform origin, land at the exit point.
                    Vector3 startOffset = GlobalData.Player.VisualCenter.localPosition;
                    GlobalData.Player.transform.position = _ladderExitPoint - startOffset + 
                                                            _ladderMovement.normalized * 0.01f;
                    _ladderExitForced = true;
                }
            }
        }
        
        // Exit on the dynamic range of the ladder
        if (_currentLadder.IsHorizontalLadder) {
            // If the visual center leaves the span between Bottom and Top on the ladder's axis,
            // the player exits at once and no movement is applied this frame.
            if (GlobalData.Player.VisualCenter.position.x > _currentLadder.Top.x ||
                GlobalData.Player.VisualCenter.position.x < _currentLadder.Bottom.x) {
                ExitLadder();
                return;
            }
        } else {
            if (GlobalData.Player.VisualCenter.position.y > _currentLadder.Top.y ||
                GlobalData.Player.VisualCenter.position.y < _currentLadder.Bottom.y) {
                ExitLadder();
                return;
            }
        }
        
        // Facing and depth offset are reapplied every frame, not only on entry.
        if (_currentLadder.IsLockFacing) {
            GlobalData.Player.SetDesiredFacingDirection(_ladderFacingStart);
        }
        
        if (_currentLadder.IsSetPlayerZ) {
            GlobalData.Player.OffsetArtDepth(_currentLadder.PlayerZOffset.position.z);
        }
        
        // Manual ladders read only the raw axis along the ladder, with no dead zone, so movement
        // stays on that axis.
        if (!_currentLadder.IsForceMovement && !_currentLadder.IsAutoMove) {        
            _ladderMovement = Vector3.zero;
            if (_currentLadder.IsHorizontalLadder) {
                _ladderMovement = GetHorizontalLadderInput();
            } else {
                _ladderMovement = GetVerticalLadderInput();
            }
        }
        
        // The ladder's own audio plays only while moving. The looping clip on the player, started
        // in EnterLadder, keeps running until ExitLadder.
        if (_ladderMovement == Vector3.zero) {
            if (_currentLadder.audio.isPlaying) {
                _currentLadder.audio.Stop();
            }
        } else {
            if (!_currentLadder.audio.isPlaying) {
                _currentLadder.audio.Play();
            }
        }
        
        _player.Move(_ladderMovement);
    }
#endregion
    
#region Menus
    /// <summary>
    /// Walks the stack from the top down, removing and destroying each panel. Going backward keeps
    /// the remaining indices valid as the list shrinks. Unlike RemoveTopPanel, this neither reopens
    /// a panel nor resumes the game.
    /// </summary>
    public void ClearActivePanels()
    {
        for (int i = (ActivePanels.Count - 1); i >= 0; i--) {
            RNRMenuPanel panel = ActivePanels[i];
            ActivePanels.Remove(panel);
            GameObject.Destroy(panel.gameObject);
        }
        
        _pressedItem = null;
    }
    
    /// <summary>
    /// Pushes a panel and places it in front of the UI camera along world forward, nearer for
    /// deeper stacks. With the defaults the first panel sits at 450, the second at 400 and the
    /// third at 350, so newer panels are closer to the camera. A null panel is not added but still
    /// clears the pressed item.
    /// </summary>
    public void AddMenuPanel(RNRMenuPanel aPanel)
    {
        if (aPanel != null) {
            float menuZ = 0;
            ActivePanels.Add(aPanel);
            menuZ = MenuStartDistance - MenuStackDistance * ActivePanels.Count;
            aPanel.transform.position = UICamera.transform.position + Vector3.forward * menuZ;
            aPanel.transform.parent = UICamera.transform;
        }
        
        _pressedItem = null;
    }
    
    /// <summary>
    /// Pops the top panel without destroying it, then reopens the panel beneath. If none remain and
    /// the game is paused, the game resumes. An empty stack does nothing.
    /// </summary>
    public void RemoveTopPanel()
    {
        if (ActivePanels.Count == 0) {
            return;
        }
        
        ActivePanels.Remove(ActivePanels[ActivePanels.Count - 1]);
        _pressedItem = null;
        
        if (ActivePanels.Count > 0) {
            ActivePanels[ActivePanels.Count - 1].ReopenPanel();
        } else if (RNRGameManager.IsGamePaused) {
            RNRGameManager.ResumeGame();
        }
    }
    
    /// <summary>
    /// Removes a panel from anywhere in the stack without reopening or resuming anything, and
    /// clears the pressed item. A panel that is not in the list leaves the stack unchanged.
    /// </summary>
    public void RemoveMenuPanel(RNRMenuPanel aPanel)
    {
        ActivePanels.Remove(aPanel);
        _pressedItem = null;
    }
#endregion

#region Defines
    
    /// <summary>
    /// True on the frame any of 27 gameplay actions is newly pressed. Menu, pause, inventory and
    /// map actions are not included, so they do not wiggle a stunned player.
    /// </summary>
    public static bool AnyKeyPressed {
        get {
            return cInput.GetButtonDown("Move Up") || 
                   cInput.GetButtonDown("Move Down") || 
                   cInput.GetButtonDown("Move Left") || 
                   cInput.GetButtonDown("Move Right") || 
                   cInput.GetButtonDown("Use Slot A") || 
                   cInput.GetButtonDown("Use Slot B") || 
                   cInput.GetButtonDown("Interact") || 
                   cInput.GetButtonDown("Lock On") || 
                   cInput.GetButtonDown("Cycle B Up") || 
                   cInput.GetButtonDown("Cycle B Down") ||  
				   cInput.GetButtonDown("Mouse Wheel Up") || 
				   cInput.GetButtonDown("Mouse Wheel Down") || 
                   cInput.GetButtonDown("Hot Key 1") || 
                   cInput.GetButtonDown("Hot Key 2") || 
                   cInput.GetButtonDown("Hot Key 3") || 
                   cInput.GetButtonDown("Hot Key 4") || 
                   cInput.GetButtonDown("Hot Key 5") || 
                   cInput.GetButtonDown("Hot Key 6") || 
                   cInput.GetButtonDown("Hot Key 7") || 
                   cInput.GetButtonDown("Hot Key 8") || 
                   cInput.GetButtonDown("Hot Key 9") || 
                   cInput.GetButtonDown("Hot Key 10") || 
                   cInput.GetButtonDown("Equip Fireball") || 
                   cInput.GetButtonDown("Equip Blade") || 
                   cInput.GetButtonDown("Equip Lightning") || 
                   cInput.GetButtonDown("Equip Ice") || 
                   cInput.GetButtonDown("Cycle Ability");
        }
    }
    
    /// <summary>
    /// Reads the raw movement axes and applies a radial dead zone, rescaling the rest so output
    /// starts at 0 at the zone's edge. With DeadZone 0.1, a magnitude of 0.55 becomes (0.55 - 0.1)
    /// / 0.9 = 0.5, and 1 stays 1. A keyboard diagonal has magnitude about 1.414 and comes out at
    /// about 1.46.
    /// </summary>
    public static Vector3 GetMovement()
    {
        Vector2 rawMovement = new Vector2(cInput.GetAxisRaw("Horizontal"), cInput.GetAxisRaw("Vertical"));
        if (rawMovement.magnitude < DeadZone) {
            rawMovement = Vector2.zero;
        } else {
            rawMovement = rawMovement.normalized * ((rawMovement.magnitude - DeadZone) / (1 - DeadZone));
        }
        return new Vector3(rawMovement.x, rawMovement.y, 0);
    }
    
    /// <summary>
    /// Raw target-select stick direction with no dead zone. The Vector3 is converted to Vector2 on
    /// return, which drops z.
    /// </summary>
    public static Vector2 GetTargetSwapDirection()
    {
        return new Vector3(cInput.GetAxisRaw("Target Horizontal"), cInput.GetAxisRaw("Target Vertical"));
    }
    
    /// <summary>
    /// Return also confirms, alongside the bound Menu Confirm keys; the press check below accepts
    /// it the same way.
    /// </summary>
    public static bool GetMenuConfirmButtonUp()
    {
        return cInput.GetButtonUp("Menu Confirm") || Input.GetKeyUp(KeyCode.Return);
    }
    
    public static bool GetMenuConfirmButtonDown()
    {
        return cInput.GetButtonDown("Menu Confirm") || Input.GetKeyDown(KeyCode.Return);
    }
    
    public static bool GetMenuCancelButtonUp()
    {
        return cInput.GetButtonUp("Menu Cancel");
    }
    
    public static bool GetMenuCopyButtonUp()
    {
        return cInput.GetButtonUp("Cycle B Up");
    }
    
    /// <summary>
    /// Escape pauses even if Pause is rebound. Escape is also the default Menu Cancel key.
    /// </summary>
    public static bool GetPauseButtonUp()
    {
        return cInput.GetButtonUp("Pause") || Input.GetKeyUp(KeyCode.Escape);
    }
    
    /// <summary>
    /// Ignored while either slot button is held, so releasing the inventory key mid-use does not
    /// open a menu.
    /// </summary>
    public static bool GetInventoryButtonUp()
    {
        return cInput.GetKeyUp("Inventory") && 
               !cInput.GetButton("Use Slot A") && !cInput.GetButton("Use Slot B");
    }
    
    /// <summary>
    /// Ignored while either slot button is held, as with the inventory check.
    /// </summary>
    public static bool GetMapButtonUp()
    {
        return cInput.GetKeyUp("Map") && 
               !cInput.GetButton("Use Slot A") && !cInput.GetButton("Use Slot B");
    }
    
    /// <summary>
    /// Held state, polled every frame by HandleTargetToggleInput.
    /// </summary>
    public static bool GetTargetLockButton()
    {
        return cInput.GetKey("Lock On");
    }
    
    public static bool GetSlotAButtonUp()
    {
        return cInput.GetKeyUp("Use Slot A");
    }
    
    /// <summary>
    /// A press starts slot A only when the left mouse is not held over GUI, slot B is not in use,
    /// and the player is not interacting. The release and hold checks have none of these
    /// conditions.
    /// </summary>
    public static bool GetSlotAButtonDown()
    {
        return cInput.GetKeyDown("Use Slot A") && !IsMouseActiveOverGUI &&
               !GlobalData.Player.Inventory.IsSlotBUse && !GlobalData.Player.InteractionHandler.IsInteracting; 
    }
    
    public static bool GetSlotAButton()
    {
        return cInput.GetKey("Use Slot A");
    }
    
    public static bool GetSlotBButtonUp()
    {
        return cInput.GetKeyUp("Use Slot B");
    }
    
    /// <summary>
    /// Mirror of the slot A press check, blocked instead by slot A being in use.
    /// </summary>
    public static bool GetSlotBButtonDown()
    {
        return cInput.GetKeyDown("Use Slot B") && !IsMouseActiveOverGUI && 
               !GlobalData.Player.Inventory.IsSlotAUse && !GlobalData.Player.InteractionHandler.IsInteracting; 
    }
    
    public static bool GetSlotBButton()
    {
        return cInput.GetKey("Use Slot B");
    }
    
    public static bool GetCycleSlotBUpButtonDown()
    {
        return cInput.GetKeyDown("Cycle B Up");
    }
    
    public static bool GetCycleSlotBDownButtonDown()
    {
        return cInput.GetKeyDown("Cycle B Down");
    }
    
    /// <summary>
    /// Ignored while either slot button is held.
    /// </summary>
    public static bool GetCycleAbilityButtonDown()
    {
        return cInput.GetKeyDown("Cycle Ability") && 
               !RNRInputHandler.GetSlotAButton() && !RNRInputHandler.GetSlotBButton();
    }
    
    /// <summary>
    /// Reads held state, and returns false when the named ability is already in slot A. The three
    /// equip checks below follow the same pattern.
    /// </summary>
    public static bool GetEquipFireballButtonDown(string aCurrentItem)
    {
        return aCurrentItem != "Fireball" && cInput.GetButton("Equip Fireball");
    }
    
    public static bool GetEquipBladeButtonDown(string aCurrentItem)
    {
        return aCurrentItem != "Black Blade" && cInput.GetButton("Equip Blade");
    }
    
    public static bool GetEquipLightningButtonDown(string aCurrentItem)
    {
        return aCurrentItem != "Lightning" && cInput.GetButton("Equip Lightning");
    }
    
    public static bool GetEquipIceButtonDown(string aCurrentItem)
    {
        return aCurrentItem != "Ice Shot" && cInput.GetButton("Equip Ice");
    }
    
    public static bool GetInteractButtonUp()
    {
        return cInput.GetKeyUp("Interact");
    }
    
    public static bool GetInteractButtonDown()
    {
        return cInput.GetKeyDown("Interact");
    }
    
    public static bool GetInteractButton()
    {
        return cInput.GetKey("Interact");
    }
    
    /// <summary>
    /// Raw horizontal axis alone, with no dead zone, for horizontal ladders; the vertical version
    /// below does the same for vertical ladders.
    /// </summary>
    public static Vector3 GetHorizontalLadderInput()
    {
        return new Vector3(cInput.GetAxisRaw("Horizontal"), 0);
    }
    
    public static Vector3 GetVerticalLadderInput()
    {
        return new Vector3(0, cInput.GetAxisRaw("Vertical"));
    }
    
    public static bool GetMoveLeftButtonDown()
    {
        return cInput.GetButtonDown("Move Left");
    }
    
    public static bool GetMoveRightButtonDown()
    {
        return cInput.GetButtonDown("Move Right");
    }
#endregion
}
