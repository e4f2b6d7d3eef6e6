/*
 * Runs an in-game developer console that exists only in debug builds: the backquote key opens it,
 * typed lines are matched to registered command names, and each command is sent by name to a
 * CONSOLE_ method on the same GameObject. Keyboard input flows from Update through text capture,
 * history browsing and Tab completion into _currentCommand. Enter splits that text into a command
 * and arguments; the arguments are stored in the shared _currentCommandArgs list, which the
 * CONSOLE_ handler reads after SendMessage calls it. OnGUI draws the console, the history, a
 * suggestion list and optional debug overlays. Start must register every command before it copies
 * the command names used for suggestions.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRDebugConsole : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Thickness in pixels of the safe-area border bars, also reused as the width of the text
    /// caret.
    /// </summary>
    private const float SafeRectLineWidth = 5;
    /// <summary>
    /// Height of the caption drawn inside the bottom edge of the safe-area rectangle.
    /// </summary>
    private const float SafeRectLabelHeight = 25;
    #endregion

    #region Serialized Fields

    /// <summary>
    /// Loadouts set in the inspector; their names become the SetLoadout suggestions and are matched
    /// case-insensitively by CONSOLE_SetLoadout.
    /// </summary>
    public List<RNRLoadoutState> LoadoutStates = new List<RNRLoadoutState>();

    #endregion

    #region Member Fields

    /// <summary>
    /// Number of console rows, including the input row at the bottom; with _lineHeight this gives a
    /// panel 24.75 * 10 = 247.5 pixels tall.
    /// </summary>
    private int _lineCount = 10;
    private float _lineHeight = 24.75f;
    /// <summary>
    /// One texture reused for every filled rectangle, tinted through GUI.color before each draw.
    /// </summary>
    private Texture _blankTexture;
    /// <summary>
    /// Value of the game's IsAllowInput saved when the console opens and restored when it closes.
    /// </summary>
    private bool _previousInputState;

    /// <summary>
    /// Every non-empty line submitted with Enter, oldest first, including lines whose command was
    /// not found.
    /// </summary>
    private List<string> _commandLog = new List<string>();
    private Color _darkGray = new Color(0.2f, 0.2f, 0.2f);
    private float _messageIndent = 25;
    private string _currentCommand = string.Empty;
    /// <summary>
    /// Unscaled seconds since the caret last blinked; it is compared against
    /// _insertionFlashInterval.
    /// </summary>
    private float _insertionTimer = 0;
    private float _insertionFlashInterval = 0.6f;
    private bool _isDrawInseration = false;
    /// <summary>
    /// Position in _commandLog while browsing history with the arrow keys; -1000 means not
    /// browsing, and the value equal to _commandLog.Count means past the newest entry.
    /// </summary>
    private int _copyCommandIndex = 0;

    private List<RNRConsoleCommand> _commandList = new List<RNRConsoleCommand>();
    /// <summary>
    /// Arguments of the command being run, filled just before SendMessage so the parameterless
    /// CONSOLE_ handlers can read them.
    /// </summary>
    private List<string> _currentCommandArgs = new List<string>();

    /// <summary>
    /// Command names copied once in Start; used as suggestions while only the command word has been
    /// typed.
    /// </summary>
    private string[] _commandAutoCompletes = new string[0];
    private List<string> _autoCompleteMatches = new List<string>();
    /// <summary>
    /// Dirty flag: set on every edit so DrawAutoComplete rebuilds the suggestion list only when the
    /// text has changed.
    /// </summary>
    private bool _currentCommandChanged = false;
    /// <summary>
    /// Pixel width of the suggestion box, the widest suggestion plus 6 pixels of padding.
    /// </summary>
    private float _autoCompleteWidth = 0;

    /// <summary>
    /// Index of the command or argument chosen by Tab cycling; -1 means nothing chosen yet, so the
    /// next Tab starts at the first entry (or the last one with Shift).
    /// </summary>
    private int _tabSelectCommand = -1;
    private int _tabSelectArgument = -1;

    private bool _isShowConsole;
    private bool _isShowDamage;
    /// <summary>
    /// The three counters below are raised through the public Increment methods and are never reset
    /// here; they are shown while _isShowDamage is on.
    /// </summary>
    private int _damageTaken;
    private int _damageDealt;
    private int _killCount;
    private bool _isRenderSafeZone;
    private bool _isShowSaveReport;

    #endregion

    /// <summary>
    /// Removes this component in non-debug builds, so none of its Update, OnGUI or command methods
    /// ever run there.
    /// </summary>
    void Start()
    {
        if( Debug.isDebugBuild == false )
        {
            Destroy( this );
            return;
        }

        _blankTexture = Resources.Load( "blank_texture" ) as Texture;
        // Starts outside history browsing.
        _copyCommandIndex = -1000;
        // Registration must come before SetupCommandAutoComplete, which copies the command names
        // that exist at that moment.
        SetupCommands();
        SetupCommandAutoComplete();
    }


    public bool IsShowSaveReport { get { return _isShowSaveReport; } }
    public bool IsConsoleOpen { get { return _isShowConsole; } }

    #region Commands Management

    /// <summary>
    /// Adds a command unless one with exactly the same name (case-sensitive) exists; with a
    /// duplicate the first registration is kept and the new arguments are dropped.
    /// </summary>
    private void RegisterCommand( string aName, string aMethod, params string[] aAutoCompleteArgs )
    {
        for( int i = 0; i < _commandList.Count; i++ )
        {
            RNRConsoleCommand com = _commandList[i];
            if( com.Name == aName )
            {
                return;
            }
        }

        RNRConsoleCommand comd = new RNRConsoleCommand( aName, aMethod, aAutoCompleteArgs );
        _commandList.Add( comd );
    }


    /// <summary>
    /// Removes the first command with this exact name; stopping right after Remove keeps the loop
    /// from going on over the changed list. An unknown name does nothing.
    /// </summary>
    private void UnRegisterCommand( string aName )
    {
        for( int i = 0; i < _commandList.Count; i++ )
        {
            RNRConsoleCommand com = _commandList[i];
            if( com.Name == aName )
            {
                _commandList.Remove( com );
                break;
            }
        }
    }


    /// <summary>
    /// Registers every console command with its handler method name and the argument suggestions
    /// offered by Tab and the suggestion box; GlobalData.Instance must be ready, since zone names
    /// are read from it here.
    /// </summary>
    private void SetupCommands()
    {
        RegisterCommand( "GiveItem",
                         "CONSOLE_GivePlayerItem",
                         "All",
                         "Fireball",
                         "Black Blade",
                         "Lightning",
                         "Ice Shot",
                         "Shield",
                         "Blood of the Innocent",
                         "Essence of Fire",
                         "Essence of Ice",
                         "Essence of Light",
                         "Essence of Shadow",
                         "Faerie Wing",
                         "Heart of the Innocent",
                         "Phoenix Feather",
                         "Rabbit Foot",
                         "Spinal Cord",
                         "Bit of Chaos",
                         "Bomb",
                         "Demon Horn",
                         "Jar of Eyeballs",
                         "Pile of Gunk",
                         "Robot Parts",
                         "Rotten Toe",
                         "Hourglass",
                         "Vortex Bomb",
                         "Meteor",
                         "Inferno",
                         "Black Curse",
                         "Chaos Ritual" );
        RegisterCommand( "GiveUpgrade",
                         "CONSOLE_GiveUpgrade",
                         "All",
                         "Shield",
                         "Shield1",
                         "Shield2",
                         "Fireball",
                         "Fireball1",
                         "Fireball2",
                         "Ice",
                         "Ice1",
                         "Ice2",
                         "Blade",
                         "Blade1",
                         "Blade2",
                         "Lightning",
                         "Lightning1",
                         "Lightning2",
                         "GreenAmulet",
                         "ItemBag",
                         "DeadFinger",
                         "GodEye",
                         "Tattoo",
                         "VampiricRing",
                         "Potion" );
        RegisterCommand( "Give",
                         "CONSOLE_Give",
                         "Health",
                         "Mana",
                         "Refill",
                         "Souls",
                         "Key",
                         "SOTI" );
        RegisterCommand( "TurnOn",
                         "CONSOLE_TurnOn",
                         "SuperMode",
                         "GodMode",
                         "FullMana",
                         "HardMode",
                         "Mute",
                         "FreeCam",
                         "SetDress",
                         "SaveBlock" );
        RegisterCommand( "Show",
                         "CONSOLE_Show",
                         "Damage",
                         "SafeArea",
                         "SaveReport",
                         "GUI",
                         "PS4HUD",
                         "FadePlane" );

        // Builds the LoadLevel and CorruptZone suggestion lists from the zone table, skipping any
        // empty level names.
        List<string> normalZones = new List<string>();
        List<string> corruptZones = new List<string>();

        for( int i = 0; i < GlobalData.Instance.Zones.Count; ++i )
        {
            var zone = GlobalData.Instance.Zones[i];

            if( zone.CorruptLevel != string.Empty )
            {
                normalZones.Add( zone.CorruptLevel );
                corruptZones.Add( zone.ZoneName );
            }
            if( zone.NormalLevel != string.Empty )
            {
                normalZones.Add( zone.NormalLevel );
            }
        }

        RegisterCommand( "LoadLevel", "CONSOLE_LoadLevel", normalZones.ToArray() );

        RegisterCommand( "CorruptZone", "CONSOLE_CorruptLevel", corruptZones.ToArray() );

        RegisterCommand( "Kill", "CONSOLE_Kill", "Enemies" );

        RegisterCommand( "LightMask", "CONSOLE_LightMask", "Disable", "Enable" );

        // One suggestion per inspector loadout, in list order.
        string[] loadoutNames = new string[LoadoutStates.Count];

        for( int i = 0; i < loadoutNames.Length; i++ )
        {
            loadoutNames[i] = LoadoutStates[i].Name;
        }
        RegisterCommand( "SetLoadout", "CONSOLE_SetLoadout", loadoutNames );
        RegisterCommand( "MovePlayer", "CONSOLE_MovePlayer", "Up", "Down", "Left", "Right" );

        RegisterCommand( "AddSaveString", "CONSOLE_AddSaveString" );

        // Also registers MoveToEntrance when the scene contains level data.
        AttemptTeleportCommandRegister();

        RegisterCommand( "ResetSteamStats", "CONSOLE_ResetSteamStats", "True", "False" );

    }


    /// <summary>
    /// Copies the command names registered at this point; commands registered later, such as
    /// MoveToEntrance after a level load, are not added to these command-name suggestions.
    /// </summary>
    private void SetupCommandAutoComplete()
    {
        _commandAutoCompletes = new string[_commandList.Count];
        for( int i = 0; i < _commandAutoCompletes.Length; i++ )
        {
            _commandAutoCompletes[i] = _commandList[i].Name;
        }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Unity callback after a scene loads; rebuilds the MoveToEntrance suggestions for the new
    /// scene's entrances.
    /// </summary>
    private void OnLevelWasLoaded()
    {
        AttemptTeleportCommandRegister();
    }

    /// <summary>
    /// Drops any earlier MoveToEntrance registration first, because RegisterCommand ignores a name
    /// that is already present and would otherwise keep the previous scene's entrances.
    /// </summary>
    private void AttemptTeleportCommandRegister()
    {
        UnRegisterCommand( "MoveToEntrance" );

        var levelDatas = FindObjectsOfType<RNRLevelData>();
        if( levelDatas.Length > 0 )
        {
            // Only the first RNRLevelData found is used; CONSOLE_MoveToEntrance reads the same
            // first result.
            var levelData = levelDatas[0];
            List<string> entranceNames = new List<string>();

            for( int i = 0; i < levelData.Entrances.Count; ++i )
            {
                var entrance = levelData.Entrances[i];
                entranceNames.Add( entrance.Name );
            }

            RegisterCommand( "MoveToEntrance", "CONSOLE_MoveToEntrance", entranceNames.ToArray() );
        }
    }

    #endregion

    #region Input / Tab Selection

    /// <summary>
    /// The backquote key works whether the console is open or closed; all other console keys are
    /// read only while it is open.
    /// </summary>
    void Update()
    {
        if( Input.GetKeyDown( KeyCode.BackQuote ) )
        {
            ToggleConsole( _isShowConsole == false );
        }

        if( _isShowConsole == false )
        {
            return;
        }

        HandleConsoleInput();
    }


    /// <summary>
    /// Opening saves the game's input flag and then turns game input off so typing does not also
    /// move the player; closing restores the saved flag. Opening also clears the line and leaves
    /// history browsing, and either way the Tab selection is reset.
    /// </summary>
    private void ToggleConsole( bool aState )
    {
        if( _isShowConsole )
        {
            _isShowConsole = false;
            RNRGameManager.Instance.InputHandler.IsAllowInput = _previousInputState;
        }
        else
        {
            _isShowConsole = true;
            // Must be read before it is set to false on the next line, or closing would restore
            // false.
            _previousInputState = RNRGameManager.Instance.InputHandler.IsAllowInput;
            RNRGameManager.Instance.InputHandler.IsAllowInput = false;
            _copyCommandIndex = -1000;
            _currentCommand = string.Empty;
            _currentCommandChanged = true;
        }
        _tabSelectCommand = -1;
        _tabSelectArgument = -1;
    }


    /// <summary>
    /// Called once per frame while the console is open; Enter submits and skips the rest of the
    /// frame, so nothing typed in that same frame is added.
    /// </summary>
    private void HandleConsoleInput()
    {
        if( Input.GetKeyDown( KeyCode.Return ) )
        {
            ParseCommand();
            return;
        }

        if( Input.GetKeyDown( KeyCode.UpArrow ) )
        {
            ChangeCopyCommand( -1 );
        }
        if( Input.GetKeyDown( KeyCode.DownArrow ) )
        {
            ChangeCopyCommand( 1 );
        }
        if( Input.GetKeyDown( KeyCode.Tab ) )
        {
            CycleCommandOrArgument();
        }

        GetTextInput();

        // Caret blink: it flips about every 0.6 s of unscaled time, so it keeps blinking when game
        // time is slowed or paused.
        if( _insertionTimer > _insertionFlashInterval )
        {
            _isDrawInseration = !_isDrawInseration;
            _insertionTimer = 0;
        }
        _insertionTimer += GameTimer.DeltaTimeUnscaled;
    }


    /// <summary>
    /// Appends this frame's typed characters to the line; character 8 deletes the last character,
    /// and backquote, newline and carriage return are dropped because they are handled as keys.
    /// </summary>
    private void GetTextInput()
    {
        string currentInput = Input.inputString;
        string prevCommand = _currentCommand;
        for( int i = 0; i < currentInput.Length; ++i )
        {
            char c = currentInput[i];

            if( c == 8 ) // BackSpace
            {
                if( _currentCommand.Length > 0 )
                {
                    _currentCommand = _currentCommand.Substring( 0, _currentCommand.Length - 1 );
                }
                // Marked changed even on an empty line, which only causes a harmless suggestion
                // rebuild.
                _currentCommandChanged = true;
            }
            else if( c != '`' && c != '\n' && c != '\r' )
            {
                _currentCommand += c;
                _currentCommandChanged = true;
            }
        }

        // Any real edit restarts Tab cycling, so the next Tab starts from the first command or
        // argument again.
        if( _currentCommand != prevCommand )
        {
            _tabSelectCommand = -1;
            _tabSelectArgument = -1;
        }
    }


    /// <summary>
    /// Steps through _commandLog. With 3 entries and no browsing, Up gives index 2, Up again 1,
    /// Down 2, and Down 3, which equals Count and clears the line. Down while not browsing gives
    /// -999, clamped to 0, the oldest entry.
    /// </summary>
    private void ChangeCopyCommand( int aDirection )
    {
        if( _commandLog.Count == 0 )
        {
            return;
        }

        // A negative index means not browsing, so Up jumps straight to the newest entry instead of
        // adding -1 to -1000.
        if( _copyCommandIndex < 0 &&
            aDirection < 0 )
        {
            _copyCommandIndex = _commandLog.Count - 1;
        }
        else
        {
            _copyCommandIndex += aDirection;
            _copyCommandIndex = Mathf.Clamp( _copyCommandIndex, 0, _commandLog.Count );
        }

        if( _copyCommandIndex == _commandLog.Count )
        {
            _currentCommand = string.Empty;
        }
        else if( _copyCommandIndex >= 0 )
        {
            _currentCommand = _commandLog[_copyCommandIndex];
        }

        _currentCommandChanged = true;
    }


    /// <summary>
    /// Shift reverses the cycle direction. One part means only the command word is present: "" and
    /// "Giv" both split to one part, while "GiveItem " splits to two and cycles arguments.
    /// </summary>
    private void CycleCommandOrArgument()
    {
        var commandParts = _currentCommand.Split( ' ' );

        int dir = Input.GetKey( KeyCode.LeftShift ) ||
                  Input.GetKey( KeyCode.RightShift ) ? -1 : 1;

        if( commandParts.Length == 1 )
        {
            GetTabSelectCommand( dir );
        }
        else if( commandParts.Length > 1 )
        {
            GetTabSelectArgument( dir, commandParts[0] );
        }
    }


    /// <summary>
    /// Cycles through all registered commands with wrap-around and replaces the whole line; from -1
    /// the first Tab gives 0 and Shift+Tab gives -2, which wraps to the last command.
    /// </summary>
    private void GetTabSelectCommand( int aDirection )
    {
        _tabSelectCommand += aDirection;
        if( _tabSelectCommand >= _commandList.Count )
        {
            _tabSelectCommand = 0;
        }
        else if( _tabSelectCommand < 0 )
        {
            _tabSelectCommand = _commandList.Count - 1;
        }
        
        _currentCommand = _commandList[_tabSelectCommand].Name;
    }


    /// <summary>
    /// Cycles the known arguments of the typed command and rewrites the line as "command argument",
    /// dropping anything else typed after the command word.
    /// </summary>
    private void GetTabSelectArgument( int aDirection, string aSelectedCommand )
    {
        RNRConsoleCommand com = GetCommand( aSelectedCommand );
        if( com.Name != "NULL" )
        {
            // A command without suggestions leaves the line unchanged.
            if( com.AutoCompleteArgs == null || com.AutoCompleteArgs.Length == 0 )
            {
                return;
            }

            _tabSelectArgument += aDirection;
            if( _tabSelectArgument >= com.AutoCompleteArgs.Length )
            {
                _tabSelectArgument = 0;
            }
            else if( _tabSelectArgument < 0 )
            {
                _tabSelectArgument = com.AutoCompleteArgs.Length - 1;
            }
            _currentCommand = aSelectedCommand + " " + com.AutoCompleteArgs[_tabSelectArgument];
        }
        else
        {
            // If the first word is not a command, Tab cycles command names from the start instead,
            // replacing the line.
            _tabSelectCommand = -1;
            GetTabSelectCommand( aDirection );
        }
    }

    #endregion

    #region Command Execution

    /// <summary>
    /// Runs the typed line, then always logs it and resets the line, history browsing and Tab
    /// state, even when the command was not found.
    /// </summary>
    private void ParseCommand()
    {
        if ( _currentCommand == string.Empty)
        {
            return;
        }

        // Split uses single spaces only, so "GiveItem  Bomb" yields an empty first argument.
        string[] parts = _currentCommand.Split( ' ' );

        if( parts.Length > 0 )
        {
            RNRConsoleCommand command = GetCommand( parts[0] );
            ProcessCommand( command, GetCommandArguments( parts ).ToArray() );
        }

        _commandLog.Add( _currentCommand );
        _currentCommand = string.Empty;
        _copyCommandIndex = -1000;
        _currentCommandChanged = true;
        _tabSelectCommand = -1;
        _tabSelectArgument = -1;
    }


    private RNRConsoleCommand GetCommand( string aName )
    {
        for( int i = 0; i < _commandList.Count; i++ )
        {
            var command = _commandList[i];
            if( command.Name.ToLower() == aName.ToLower() )
            {
                return command;
            }
        }
        return new RNRConsoleCommand() { Name = "NULL" };
    }


    /// <summary>
    /// Stores the arguments in the shared list and then invokes the handler by name through
    /// SendMessage, which calls that method on every component of this GameObject; Unity logs an
    /// error if none has it.
    /// </summary>
    private void ProcessCommand( RNRConsoleCommand aCommand, params string[] aArgs )
    {
        if( aCommand.Name == string.Empty ||
            aCommand.Name == "NULL" )
        {
            return;
        }

        _currentCommandArgs.Clear();
        if( aArgs.Length > 0 )
        {
            _currentCommandArgs.AddRange( aArgs );
        }
        SendMessage( aCommand.Method );
    }


    /// <summary>
    /// Returns every part after the command word, in order; a line with only a command gives an
    /// empty list.
    /// </summary>
    private List<string> GetCommandArguments( string[] aCommandParts )
    {
        List<string> args = new List<string>();
        if( aCommandParts.Length > 1 )
        {
            for( int i = 1; i < aCommandParts.Length; i++ )
            {
                args.Add( aCommandParts[i] );
            }
        }
        return args;
    }

    #endregion

    #region Drawing

    /// <summary>
    /// Debug overlays are drawn whether or not the console is open; the console is drawn after them
    /// so it appears on top.
    /// </summary>
    private void OnGUI()
    {
        RenderDebugInfo();
        
        if( _isShowConsole )
        {
            DrawConsoleBackground();
            DrawConsoleText();
            DrawAutoComplete();
        }
    }


    /// <summary>
    /// Fills the console panel, draws green lines above and below the input row, and draws the
    /// "&gt;" prompt; when browsing history it also shades a row for the chosen entry.
    /// </summary>
    private void DrawConsoleBackground()
    {
        GUI.color = _darkGray;
        GUI.DrawTexture( new Rect( 0, 0, Screen.width, _lineHeight * _lineCount ), _blankTexture );
        
        GUI.color = Color.green;
        // First green line at 24.75 * 9 - 1 = 221.75 pixels marks the top of the input row; the
        // second at 247.5 marks the bottom of the panel.
        GUI.DrawTexture( new Rect( 0, _lineHeight * ( _lineCount - 1 ) - 1, Screen.width, 1 ), _blankTexture );
        GUI.DrawTexture( new Rect( 0, _lineHeight * _lineCount, Screen.width, 1 ), _blankTexture );

        GUI.Label( new Rect( 3, _lineHeight * ( _lineCount - 1 ) + 3, Screen.width, _lineHeight ), ">" );

        if( _copyCommandIndex >= 0 &&
            _copyCommandIndex < _commandLog.Count )
        {
            // Highlighted command

            GUI.color = Color.gray;

            int startIndex = Mathf.Min( _commandLog.Count - _lineCount - 1, 0 );
            if( _copyCommandIndex >= startIndex )
            {
                int normalizedIndex = _copyCommandIndex - _commandLog.Count;
                float yPos = _lineHeight * ( _lineCount - ( 1 - normalizedIndex ) );
                GUI.DrawTexture( new Rect( 0, yPos, Screen.width, _lineHeight ), _blankTexture );
            }
        }
    }


    /// <summary>
    /// Draws the history newest first from the row just above the input upward, at most _lineCount
    /// entries; the newest sits at y = 24.75 * 8 + 3 = 201.
    /// </summary>
    private void DrawConsoleText()
    {
        GUI.color = Color.white;

        float heightCounter = _lineHeight * ( _lineCount - 2 ) + 3;
        int distanceCounter = 0;

        for( int i = _commandLog.Count - 1; i >= 0; i-- )
        {
            if( distanceCounter >= _lineCount )
            {
                break;
            }
            GUI.Label( new Rect( _messageIndent, heightCounter - distanceCounter * _lineHeight, Screen.width, _lineHeight ), _commandLog[i] );
            distanceCounter++;
        }

        GUI.Label( new Rect( _messageIndent, _lineHeight * ( _lineCount - 1 ) + 3, Screen.width, _lineHeight ), _currentCommand );
        // Width of the typed text, so the caret can be placed right after it.
        var x = GUI.skin.label.CalcSize( new GUIContent( _currentCommand ) );

        if( _isDrawInseration )
        {
            // Caret: 2 pixels past the text, 5 pixels wide, starting 10% down the row and 75% of a
            // row tall.
            GUI.DrawTexture( new Rect( _messageIndent + x.x + 2, _lineHeight * ( _lineCount - 1 ) + 3 + _lineHeight * 0.1f, SafeRectLineWidth, _lineHeight * 0.75f ), _blankTexture );
        }
    }


    /// <summary>
    /// Draws the suggestion box just under the console panel; while arguments are being typed it is
    /// moved right by the width of the command word so it sits under the argument.
    /// </summary>
    private void DrawAutoComplete()
    {
        // Rebuilding is deferred to here rather than done on each keystroke because
        // GetMaxTextWidth measures text with the GUI skin, which is available during OnGUI.
        if (_currentCommandChanged)
        {
            UpdateAutoComplete();
        }

        if( _autoCompleteMatches.Count == 0 )
        {
            return;
        }

        var commandParts = _currentCommand.Split( ' ' );
        float xpos = _messageIndent + 3;
        if( commandParts.Length > 1 )
        {
            xpos += GUI.skin.label.CalcSize( new GUIContent( commandParts[0] ) ).x;
        }

        // Top of the box: panel height 247.5 plus 2 pixels.
        float height = _lineHeight * _lineCount + 2;

        GUI.color = _darkGray;
        GUI.DrawTexture( new Rect( xpos - 3, height, _autoCompleteWidth, _autoCompleteMatches.Count * _lineHeight ), _blankTexture );

        GUI.color = Color.white;
        for( int i = 0; i < _autoCompleteMatches.Count; i++ )
        {
            GUI.Label( new Rect( xpos, height + i * _lineHeight, _autoCompleteWidth, _lineHeight ), _autoCompleteMatches[i] );
        }
    }

    #endregion

    #region Rendering

    /// <summary>
    /// Each overlay checks its own flag, so any mix of them can be shown together.
    /// </summary>
    private void RenderDebugInfo()
    {
        RenderSaveReport();
        RenderStatTracking();
        RenderSafeArea();
    }


    private void RenderStatTracking()
    {
        if( _isShowDamage == false )
        {
            return;
        }

        // Indents the stats by 7% of the screen width, for example 134.4 pixels on a 1920-pixel
        // screen.
        float offset = Screen.width * 0.07f;
        GUILayout.BeginArea( new Rect( offset, 10, Screen.width - offset, Screen.height - 10 ) );
        GUILayout.Label( "Damage Taken: " + _damageTaken );
        GUILayout.Label( "Damage Dealt: " + _damageDealt );
        GUILayout.Label( "Kills: " + _killCount );
        GUILayout.EndArea();
    }


    /// <summary>
    /// Draws a 5-pixel red border just outside the rectangle from RNRGUIManager.GetSafeZoneRect,
    /// with a black caption inside its bottom edge.
    /// </summary>
    private void RenderSafeArea()
    {
        if( _isRenderSafeZone == false )
        {
            return;
        }
        Rect safeZoneRect = RNRGUIManager.GetSafeZoneRect();

        GUI.color = Color.red;
        GUI.DrawTexture( new Rect( safeZoneRect.x, safeZoneRect.y - SafeRectLineWidth, safeZoneRect.width, SafeRectLineWidth ), _blankTexture );
        GUI.DrawTexture( new Rect( safeZoneRect.x, safeZoneRect.y + safeZoneRect.height, safeZoneRect.width, SafeRectLineWidth ), _blankTexture );

        // The side bars start 5 pixels above the rectangle and are its height plus 10, so they
        // also fill the corners left open by the top and bottom bars.
        GUI.DrawTexture( new Rect( safeZoneRect.x - SafeRectLineWidth, safeZoneRect.y - SafeRectLineWidth, SafeRectLineWidth, safeZoneRect.height + 10 ), _blankTexture );
        GUI.DrawTexture( new Rect( safeZoneRect.x + safeZoneRect.width, safeZoneRect.y - SafeRectLineWidth, SafeRectLineWidth, safeZoneRect.height + 10 ), _blankTexture );

        GUI.color = Color.black;
        // Caption y is the rectangle top plus 5 plus its height minus 25, so it sits just above
        // the bottom bar.
        GUI.Label( new Rect( safeZoneRect.x, safeZoneRect.y + SafeRectLineWidth + safeZoneRect.height - SafeRectLabelHeight, safeZoneRect.width, SafeRectLabelHeight ), "Safe Area: All elements inside Rectangle are Acceptable" );
    }


    /// <summary>
    /// Drawn with GUILayout and no area, so the label appears at the top-left of the screen.
    /// </summary>
    private void RenderSaveReport()
    {
        if( _isShowSaveReport == false )
        {
            return;
        }
        GUILayout.Label( "Save Reporting: On" );
    }

    #endregion

    #region Auto Complete

    /// <summary>
    /// Picks the suggestion source and the text to match: while only the command word is typed, the
    /// command names; after a space, the typed command's arguments, matched against all words after
    /// the first joined back with spaces.
    /// </summary>
    private void UpdateAutoComplete()
    {
        var commandParts = _currentCommand.Split( ' ' );
        string currentCommand = string.Empty;
        string[] matches = new string[0];

        if( commandParts.Length > 1 )
        {
            RNRConsoleCommand command = GetCommand( commandParts[0] );
            if( command.Name != string.Empty )
            {
                // Multi-word arguments such as "Black Blade" still match because the later parts
                // are rejoined with single spaces.
                matches = command.AutoCompleteArgs;
                for( int i = 1; i < commandParts.Length; i++ )
                {
                    currentCommand += commandParts[i];
                    if( i < commandParts.Length - 1 )
                    {
                        currentCommand += " ";
                    }
                }
            }
        }
        else
        {
            matches = _commandAutoCompletes;
            currentCommand = commandParts[0];
        }

        GetAutoCompleteMatches( currentCommand, matches );
        _currentCommandChanged = false;
    }


    /// <summary>
    /// Keeps the candidates whose opening characters match the typed text, in candidate order, then
    /// updates the box width; null or empty candidates give an empty list and no box.
    /// </summary>
    private void GetAutoCompleteMatches( string aCurrentArgument, string[] aMatchCandidates )
    {
        _autoCompleteMatches.Clear();

        if( aMatchCandidates == null || aMatchCandidates.Length == 0 )
        {
            return;
        }
        
        for( int i = 0; i < aMatchCandidates.Length; i++ )
        {
            var match = aMatchCandidates[i];
            if( IsTextMatch( aCurrentArgument, match ) )
            {
                _autoCompleteMatches.Add( match );
            }
        }

        GetMaxTextWidth();
    }


    /// <summary>
    /// Compares only the first min(length) characters, ignoring case: "giv" matches "GiveItem",
    /// "GiveUpgrade" and "Give"; an empty input matches every candidate; and "GiveItemX" still
    /// matches "GiveItem" because only 8 characters are compared.
    /// </summary>
    private bool IsTextMatch( string aCurrentArgument, string aMatchCandidate )
    {
        int length = aCurrentArgument.Length > aMatchCandidate.Length ? aMatchCandidate.Length : aCurrentArgument.Length;

        for( int i = 0; i < length; i++ )
        {
            string arg = aCurrentArgument[i].ToString();
            string match = aMatchCandidate[i].ToString();

            if( arg.ToLower() != match.ToLower() )
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// Measures each suggestion with the current label style and keeps the widest, plus 6 pixels
    /// for the 3-pixel margin on each side.
    /// </summary>
    private void GetMaxTextWidth()
    {
        _autoCompleteWidth = 0;
        for( int i = 0; i < _autoCompleteMatches.Count; i++ )
        {
            string match = _autoCompleteMatches[i];
            var x = GUI.skin.label.CalcSize( new GUIContent( match ) );
            if( x.x > _autoCompleteWidth )
            {
                _autoCompleteWidth = x.x;
            }
        }
        _autoCompleteWidth += 6;
    }

    #endregion

    #region Console Command Callbacks

    /// <summary>
    /// Finds the object named "LightMask" and turns it on or off. GameObject.Find only finds active
    /// objects, so the search through the game camera's children is what lets "Enable" find the
    /// mask again after "Disable". Arguments other than disable or enable do nothing.
    /// </summary>
    public void CONSOLE_LightMask()
    {
        var mask = GameObject.Find( "LightMask" );
        if( mask== null && GlobalData.GameCamera != null )
        {
            // Method 2
            for( int i = 0; i < GlobalData.GameCamera.transform.childCount; i++ )
            {
                var child = GlobalData.GameCamera.transform.GetChild( i );
                if( child.name == "LightMask" )
                {
                    mask = child.gameObject;
                    break;
                }
            }
        }

        if( mask == null )
        {
            return;
        }

        if( _currentCommandArgs.Count > 0 )
        {
            string state = _currentCommandArgs[0].ToLower();
            if( state == "disable" )
            {
                mask.SetActive( false );
                Debug.Log( "Disabled LightMask" );
            }
            else if (state == "enable")
            {
                mask.SetActive( true );
                Debug.Log( "Enabled LightMask" );
            }
        }

    }

    /// <summary>
    /// Grants one item. The words are joined into the item name until a word parses as an integer,
    /// which becomes the count: "Essence of Fire 3" gives "Essence of Fire" x3, and a missing or
    /// non-positive count becomes 5. "All" as the first word grants the shield and 100 of each
    /// listed item.
    /// </summary>
    public void CONSOLE_GivePlayerItem()
    {
        if( GlobalData.Player == null )
        {
            return;
        }

        bool isAll = false;
        string itemName = string.Empty;
        int count = 0;

        for( int i = 0; i < _currentCommandArgs.Count; i++ )
        {
            string arg = _currentCommandArgs[i];

            if( i == 0 )
            {
                if( arg.ToLower() == "all" )
                {
                    isAll = true;
                    break;
                }
                itemName += arg;
            }
            else
            {
                // On failure TryParse sets count to 0, so count stays 0 until a numeric word is
                // found, and the 0 later becomes 5.
                if( int.TryParse( arg, out count ) )
                {
                    break;
                }
                itemName += " " + arg;
            }
        }

        if( count <= 0 )
        {
            count = 5;
        }

        if( isAll )
        {
            GlobalData.Player.Inventory.HasShield = true;

            GlobalData.Player.Inventory.AddItem( "Fireball", 100, false );
            GlobalData.Player.Inventory.AddItem( "Black Blade", 100, false );
            GlobalData.Player.Inventory.AddItem( "Lightning", 100, false );
            GlobalData.Player.Inventory.AddItem( "Ice Shot", 100, false );
            GlobalData.Player.Inventory.AddItem( "Blood of the Innocent", 100, false );
            GlobalData.Player.Inventory.AddItem( "Essence of Fire", 100, false );
            GlobalData.Player.Inventory.AddItem( "Essence of Ice", 100, false );
            GlobalData.Player.Inventory.AddItem( "Essence of Light", 100, false );
            GlobalData.Player.Inventory.AddItem( "Essence of Shadow", 100, false );
            GlobalData.Player.Inventory.AddItem( "Faerie Wing", 100, false );
            GlobalData.Player.Inventory.AddItem( "Heart of the Innocent", 100, false );
            GlobalData.Player.Inventory.AddItem( "Phoenix Feather", 100, false );
            GlobalData.Player.Inventory.AddItem( "Rabbit Foot", 100, false );
            GlobalData.Player.Inventory.AddItem( "Spinal Cord", 100, false );
            GlobalData.Player.Inventory.AddItem( "Bit of Chaos", 100, false );
            GlobalData.Player.Inventory.AddItem( "Bomb", 100, false );
            GlobalData.Player.Inventory.AddItem( "Demon Horn", 100, false );
            GlobalData.Player.Inventory.AddItem( "Jar of Eyeballs", 100, false );
            GlobalData.Player.Inventory.AddItem( "Pile of Gunk", 100, false );
            GlobalData.Player.Inventory.AddItem( "Robot Parts", 100, false );
            GlobalData.Player.Inventory.AddItem( "Rotten Toe", 100, false );
            GlobalData.Player.Inventory.AddItem( "Hourglass", 100, false );
            GlobalData.Player.Inventory.AddItem( "Vortex Bomb", 100, false );
            GlobalData.Player.Inventory.AddItem( "Wisp Dust", 100, false );
            GlobalData.Player.Inventory.AddItem( "Meteor", 100, false );
            GlobalData.Player.Inventory.AddItem( "Inferno", 100, false );
            GlobalData.Player.Inventory.AddItem( "Black Curse", 100, false );
            GlobalData.Player.Inventory.AddItem( "Chaos Ritual", 100, false );
        }
        else if( itemName == "Shield" )
        {
            GlobalData.Player.Inventory.HasShield = true;
        }
        else
        {
            GlobalData.Player.Inventory.AddItem( itemName, count, false );
        }
    }

    /// <summary>
    /// Loads a scene whose name exactly matches the first argument (case-sensitive) and is a zone's
    /// normal or corrupt level; other names do nothing, and multi-word names cannot match because
    /// only the first argument is read.
    /// </summary>
    public void CONSOLE_LoadLevel()
    {
        string corruptZone = string.Empty;
        if( _currentCommandArgs.Count > 0 )
        {
            string zone = _currentCommandArgs[0];
            for( int i = 0; i < GlobalData.Instance.Zones.Count; ++i )
            {
                var data = GlobalData.Instance.Zones[i];
                if( zone == data.CorruptLevel )
                {
                    corruptZone = data.CorruptLevel;
                    break;
                }
                else if( zone == data.NormalLevel )
                {
                    corruptZone = data.NormalLevel;
                    break;
                }
            }
        }

        if( corruptZone != string.Empty )
        {
            // Closes the open panels before the load; walking backward keeps the indices valid if
            // closing a panel removes it from ActivePanels.
            for( int i = RNRGameManager.Instance.InputHandler.ActivePanels.Count - 1; i >= 0; i-- )
            {
                var panel = RNRGameManager.Instance.InputHandler.ActivePanels[i];
                panel.ClosePanel();
            }

            // The console is open while a command runs, so this call closes it and restores the
            // saved input flag before the scene changes.
            ToggleConsole( false );
            Application.LoadLevel( corruptZone );
        }
    }

    /// <summary>
    /// Places the player on the entrance of the current scene whose name exactly matches the first
    /// argument and snaps the camera to the player so it does not pan there; if several entrances
    /// match, the last one wins.
    /// </summary>
    public void CONSOLE_MoveToEntrance()
    {
        if( GlobalData.Player == null )
        {
            return;
        }

        if( _currentCommandArgs.Count > 0 )
        {
            string entranceName = _currentCommandArgs[0];

            var levelDatas = FindObjectsOfType<RNRLevelData>();
            if( levelDatas.Length > 0 )
            {
                var levelData = levelDatas[0];

                for( int i = 0; i < levelData.Entrances.Count; ++i )
                {
                    var entrance = levelData.Entrances[i];
                    if( entrance.Name == entranceName )
                    {
                        GlobalData.Player.transform.position = entrance.Transform.position;
                        GlobalData.GameCamera.SnapToPlayer();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets upgrade flags by name, ignoring case. Ability upgrades apply only if that ability is
    /// already in the inventory, because GetItem returns null for an item that is missing or not an
    /// INVAbility. "1" and "2" set one upgrade, and the bare name sets both.
    /// </summary>
    public void CONSOLE_GiveUpgrade()
    {
        if( GlobalData.Player == null ||
            _currentCommandArgs.Count == 0 )
        {
            return;
        }

        string upgradeName = _currentCommandArgs[0];

        if( upgradeName.ToLower() == "all" )
        {
            GlobalData.Player.Inventory.HasShieldUpgradePrimary = true;
            GlobalData.Player.Inventory.HasShieldUpgradeSecondary = true;

            var fireball = GlobalData.Player.Inventory.GetItem( "Fireball" ) as INVAbility;
            if( fireball != null )
            {
                fireball.HasPrimaryUpgrade = true;
                fireball.HasSecondaryUpgrade = true;
            }

            var iceshot = GlobalData.Player.Inventory.GetItem( "Ice Shot" ) as INVAbility;
            if( iceshot != null )
            {
                iceshot.HasPrimaryUpgrade = true;
                iceshot.HasSecondaryUpgrade = true;
            }

            var lightning = GlobalData.Player.Inventory.GetItem( "Lightning" ) as INVAbility;
            if( lightning != null )
            {
                lightning.HasPrimaryUpgrade = true;
                lightning.HasSecondaryUpgrade = true;
            }

            var blade = GlobalData.Player.Inventory.GetItem( "Black Blade" ) as INVAbility;
            if( blade != null )
            {
                blade.HasPrimaryUpgrade = true;
                blade.HasSecondaryUpgrade = true;
            }

            var boti = GlobalData.Player.Inventory.GetItem( "Blood of the Innocent" ) as INVBloodOfTheInnocent;
            if( boti != null )
            {
                boti.UpgradeLevel = 2;
            }

            GlobalData.Player.HasGreenAmulet = true;
            GlobalData.Player.HasItemBag = true;
            GlobalData.Player.HasDeadFinger = true;
            GlobalData.Player.HasVampiricRing = true;
            GlobalData.Player.HasTattoo = true;
            GlobalData.Player.HasGodEye = true;
        }
        else if( upgradeName.ToLower() == "shield" )
        {
            GlobalData.Player.Inventory.HasShieldUpgradePrimary = true;
            GlobalData.Player.Inventory.HasShieldUpgradeSecondary = true;
        }
        else if( upgradeName.ToLower() == "shield1" )
        {
            GlobalData.Player.Inventory.HasShieldUpgradePrimary = true;
        }
        else if( upgradeName.ToLower() == "shield2" )
        {
            GlobalData.Player.Inventory.HasShieldUpgradeSecondary = true;
        }
        else if( upgradeName.ToLower() == "fireball" )
        {
            var fireball = GlobalData.Player.Inventory.GetItem( "Fireball" ) as INVAbility;
            if( fireball != null )
            {
                fireball.HasPrimaryUpgrade = true;
                fireball.HasSecondaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "fireball1" )
        {
            var fireball = GlobalData.Player.Inventory.GetItem( "Fireball" ) as INVAbility;
            if( fireball != null )
            {
                fireball.HasPrimaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "fireball2" )
        {
            var fireball = GlobalData.Player.Inventory.GetItem( "Fireball" ) as INVAbility;
            if( fireball != null )
            {
                fireball.HasSecondaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "blade" )
        {
            var blade = GlobalData.Player.Inventory.GetItem( "Black Blade" ) as INVAbility;
            if( blade != null )
            {
                blade.HasPrimaryUpgrade = true;
                blade.HasSecondaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "blade1" )
        {
            var blade = GlobalData.Player.Inventory.GetItem( "Black Blade" ) as INVAbility;
            if( blade != null )
            {
                blade.HasPrimaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "blade2" )
        {
            var blade = GlobalData.Player.Inventory.GetItem( "Black Blade" ) as INVAbility;
            if( blade != null )
            {
                blade.HasSecondaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "ice" )
        {
            var ice = GlobalData.Player.Inventory.GetItem( "Ice Shot" ) as INVAbility;
            if( ice != null )
            {
                ice.HasPrimaryUpgrade = true;
                ice.HasSecondaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "ice1" )
        {
            var ice = GlobalData.Player.Inventory.GetItem( "Ice Shot" ) as INVAbility;
            if( ice != null )
            {
                ice.HasPrimaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "ice2" )
        {
            var ice = GlobalData.Player.Inventory.GetItem( "Ice Shot" ) as INVAbility;
            if( ice != null )
            {
                ice.HasSecondaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "lightning" )
        {
            var lightning = GlobalData.Player.Inventory.GetItem( "Lightning" ) as INVAbility;
            if( lightning != null )
            {
                lightning.HasPrimaryUpgrade = true;
                lightning.HasSecondaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "lightning1" )
        {
            var lightning = GlobalData.Player.Inventory.GetItem( "Lightning" ) as INVAbility;
            if( lightning != null )
            {
                lightning.HasPrimaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "lightning2" )
        {
            var lightning = GlobalData.Player.Inventory.GetItem( "Lightning" ) as INVAbility;
            if( lightning != null )
            {
                lightning.HasSecondaryUpgrade = true;
            }
        }
        else if( upgradeName.ToLower() == "greenamulet" )
        {
            GlobalData.Player.HasGreenAmulet = true;
        }
        else if( upgradeName.ToLower() == "itembag" )
        {
            GlobalData.Player.HasItemBag = true;
        }
        else if( upgradeName.ToLower() == "deadfinger" )
        {
            GlobalData.Player.HasDeadFinger = true;
        }
        else if( upgradeName.ToLower() == "godeye" )
        {
            GlobalData.Player.HasGodEye = true;
        }
        else if( upgradeName.ToLower() == "tattoo" )
        {
            GlobalData.Player.HasTattoo = true;
        }
        else if( upgradeName.ToLower() == "vampiricring" )
        {
            GlobalData.Player.HasVampiricRing = true;
        }
        else if( upgradeName.ToLower() == "potion" )
        {
            // A failed parse sets level to 0, which the next check turns back into 2: "Potion" and
            // "Potion x" give 2, "Potion 1" gives 1.
            int level = 2;
            if( _currentCommandArgs.Count > 1 )
            {
                int.TryParse( _currentCommandArgs[1], out level );
            }

            if( level == 0 )
            {
                level = 2;
            }

            var boti = GlobalData.Player.Inventory.GetItem( "Blood of the Innocent" ) as INVBloodOfTheInnocent;
            if( boti != null )
            {
                boti.UpgradeLevel = level;
            }
        }
    }

    /// <summary>
    /// Restores or grants resources by name, ignoring case. With no amount, Health and Mana give
    /// 100; an amount that is not a number gives 10 for them, 1000 for Souls and 1 for Key and
    /// SOTI.
    /// </summary>
    public void CONSOLE_Give()
    {
        if( GlobalData.Player == null ||
            _currentCommandArgs.Count == 0 )
        {
            return;
        }

        string giveName = _currentCommandArgs[0];

        if( giveName.ToLower() == "health" )
        {
            int healAmount = 100;
            if( _currentCommandArgs.Count > 1 &&
                int.TryParse( _currentCommandArgs[1], out healAmount) == false )
            {
                healAmount = 10;
            }

            GlobalData.Player.HealDamage( healAmount );
        }
        else if( giveName.ToLower() == "mana" )
        {
            int manaAmount = 100;
            if( _currentCommandArgs.Count > 1 &&
                int.TryParse( _currentCommandArgs[1], out manaAmount ) == false )
            {
                manaAmount = 10;
            }
            GlobalData.Player.HealMana( manaAmount );
        }
        else if( giveName.ToLower() == "refill" )
        {
            GlobalData.Player.HealDamage( 100 );
            GlobalData.Player.HealMana( 100 );
        }
        else if( giveName.ToLower() == "souls" )
        {
            int souls = 1000;
            if( _currentCommandArgs.Count > 1 &&
                int.TryParse( _currentCommandArgs[1], out souls ) == false )
            {
                souls = 1000;
            }
            GlobalData.Player.Inventory.GainSouls( souls );
            // The soul counter display is refreshed after the change.
            GlobalData.UIManager.InventoryUI.SetSoulCount();
        }
        else if( giveName.ToLower() == "soti" )
        {
            int count = 1;
            if( _currentCommandArgs.Count > 1 &&
                int.TryParse( _currentCommandArgs[1], out count ) == false )
            {
                count = 1;
            }

            GlobalData.Player.Inventory.GainSOTIEditor( count );
        }
        else if( giveName.ToLower() == "key" )
        {
            int count = 1;
            if( _currentCommandArgs.Count > 1 &&
                int.TryParse( _currentCommandArgs[1], out count ) == false )
            {
                count = 1;
            }

            GlobalData.Player.Inventory.GainKeyEditor( count );
        }
    }

    /// <summary>
    /// Turns on a cheat or debug mode by name, ignoring case; none of these are turned off again
    /// here.
    /// </summary>
    public void CONSOLE_TurnOn()
    {
        if( GlobalData.Player == null ||
            _currentCommandArgs.Count == 0 )
        {
            return;
        }

        string onName = _currentCommandArgs[0];

        if( onName.ToLower() == "supermode" )
        {
            GlobalData.Player.IsInfiniteMana = true;
            GlobalData.Player.HealthComponent.CanBeDamaged = false;
            GlobalData.Player.Inventory.HasShield = true;

            GlobalData.Player.Inventory.AddItem( "Fireball", 100, false );
            GlobalData.Player.Inventory.AddItem( "Black Blade", 100, false );
            GlobalData.Player.Inventory.AddItem( "Lightning", 100, false );
            GlobalData.Player.Inventory.AddItem( "Ice Shot", 100, false );
            GlobalData.Player.Inventory.AddItem( "Blood of the Innocent", 100, false );
            GlobalData.Player.Inventory.AddItem( "Essence of Fire", 100, false );
            GlobalData.Player.Inventory.AddItem( "Essence of Ice", 100, false );
            GlobalData.Player.Inventory.AddItem( "Essence of Light", 100, false );
            GlobalData.Player.Inventory.AddItem( "Essence of Shadow", 100, false );
            GlobalData.Player.Inventory.AddItem( "Faerie Wing", 100, false );
            GlobalData.Player.Inventory.AddItem( "Heart of the Innocent", 100, false );
            GlobalData.Player.Inventory.AddItem( "Phoenix Feather", 100, false );
            GlobalData.Player.Inventory.AddItem( "Rabbit Foot", 100, false );
            GlobalData.Player.Inventory.AddItem( "Spinal Cord", 100, false );
            GlobalData.Player.Inventory.AddItem( "Bit of Chaos", 100, false );
            GlobalData.Player.Inventory.AddItem( "Bomb", 100, false );
            GlobalData.Player.Inventory.AddItem( "Demon Horn", 100, false );
            GlobalData.Player.Inventory.AddItem( "Jar of Eyeballs", 100, false );
            GlobalData.Player.Inventory.AddItem( "Pile of Gunk", 100, false );
            GlobalData.Player.Inventory.AddItem( "Robot Parts", 100, false );
            GlobalData.Player.Inventory.AddItem( "Rotten Toe", 100, false );
            GlobalData.Player.Inventory.AddItem( "Hourglass", 100, false );
            GlobalData.Player.Inventory.AddItem( "Vortex Bomb", 100, false );
            GlobalData.Player.Inventory.AddItem( "Meteor", 100, false );
            GlobalData.Player.Inventory.AddItem( "Inferno", 100, false );
            GlobalData.Player.Inventory.AddItem( "Black Curse", 100, false );
            GlobalData.Player.Inventory.AddItem( "Chaos Ritual", 100, false );

            // Souls are added to the current amount, while SOTI and keys below are set outright.
            GlobalData.Player.Inventory.GainSouls( 999999 );
            GlobalData.UIManager.InventoryUI.SetSoulCount();

            GlobalData.Player.Inventory.SoulOfTheInnocentCount = 10;
            GlobalData.Player.Inventory.KeyCount = 15;
        }
        else if( onName.ToLower() == "godmode" )
        {
            GlobalData.Player.HealthComponent.CanBeDamaged = false;
        }
        else if( onName.ToLower() == "fullmana" )
        {
            GlobalData.Player.IsInfiniteMana = true;
        }
        else if( onName.ToLower() == "hardmode" )
        {
            GlobalData.IsHardMode = true;
        }
        else if( onName.ToLower() == "mute" )
        {
            AudioListener.volume = 0;
        }
        else if( onName.ToLower() == "freecam" )
        {
            GlobalData.GameCamera.RemoveBounds();
            GlobalData.GameCamera.RemovePath();

            // Each call makes a new FreeCam object and points the camera at it, after clearing the
            // camera's bounds and path.
            GameObject freeCam = new GameObject( "FreeCam", typeof( RNRFreeCamController ) );
            GlobalData.GameCamera.SetTarget( freeCam.transform );
        }
        else if( onName.ToLower() == "setdress" )
        {
            GameObject setDress = GameObject.Find( "SetDressing" );
            setDress.SetActive( false );
        }
        else if( onName.ToLower() == "saveblock" )
        {
            RNRSaveDataHandler.TurnOnSaveBlock();
        }
    }

    /// <summary>
    /// Switches overlays and HUD options by name, ignoring case. Damage only turns its overlay on,
    /// while SafeArea, SaveReport and GUI switch on and off with each call.
    /// </summary>
    public void CONSOLE_Show()
    {
        if( _currentCommandArgs.Count == 0 )
        {
            return;
        }

        string showName = _currentCommandArgs[0];

        if( showName.ToLower() == "damage" )
        {
            _isShowDamage = true;
        }
        else if( showName.ToLower() == "safearea" )
        {
            _isRenderSafeZone = !_isRenderSafeZone;
        }
        else if( showName.ToLower() == "savereport" )
        {
            _isShowSaveReport = !_isShowSaveReport;
        }
        else if( showName.ToLower() == "gui" )
        {
            if( GlobalData.UIManager.IsHUDActive )
            {
                GlobalData.UIManager.HideHUD();
            }
            else
            {
                GlobalData.UIManager.ShowHUD();
            }
        }
        else if( showName.ToLower() == "ps4hud" )
        {
            var inventoryUI = GlobalData.UIManager.InventoryUI;

            // Swaps both slot button icons to the sprites and scale the inventory UI stores for
            // PS4, then commits each change.
            inventoryUI.SlotAButtonIcon.transform.localScale = Vector3.one * (inventoryUI.PS4ButtonIconScale);
            inventoryUI.SlotAButtonIcon.SetSprite( inventoryUI.SlotAButtonIcon.atlas, inventoryUI.SlotAButtonIcon.atlas.GetIndexByName( inventoryUI.PS4SlotASprite ), false );
            inventoryUI.SlotAButtonIcon.Commit();

            inventoryUI.SlotBButtonIcon.transform.localScale = Vector3.one * ( inventoryUI.PS4ButtonIconScale );
            inventoryUI.SlotBButtonIcon.SetSprite( inventoryUI.SlotBButtonIcon.atlas, inventoryUI.SlotBButtonIcon.atlas.GetIndexByName( inventoryUI.PS4SlotBSprite ), false );
            inventoryUI.SlotBButtonIcon.Commit();
        }
        else if( showName.ToLower() == "fadeplane" )
        {
            if( GlobalData.UIManager.FadePlane != null )
            {
                GlobalData.UIManager.FadePlane.SetActive( false );
            }
            else
            {
                // FadePlane can only be hidden here; a missing reference is reported in the log.
                MonoBehaviour.print( "************** Fade Plane Reference Lost ***********" );
            }
        }
    }

    /// <summary>
    /// Kills every listed actor not tagged "Player".
    /// </summary>
    public void CONSOLE_Kill()
    {
        if( _currentCommandArgs.Count == 0 )
        {
            return;
        }

        string killName = _currentCommandArgs[0];

        if( killName.ToLower() == "enemies" )
        {
            for( int i = 0; i < RNRActor.Actors.Count; i++ )
            {
                var actor = RNRActor.Actors[i];

                if( actor.tag == "Player" )
                {
                    continue;
                }
                
                actor.HealthComponent.KillObject();
            }
        }
    }

    /// <summary>
    /// Rejoins all arguments with single spaces so multi-word loadout names work, then applies the
    /// first loadout with that name, ignoring case; no match does nothing.
    /// </summary>
    public void CONSOLE_SetLoadout()
    {
        string loadoutName = string.Empty;
        for( int i = 0; i < _currentCommandArgs.Count; i++ )
        {
            loadoutName += _currentCommandArgs[i];
            if( i < _currentCommandArgs.Count - 1 )
            {
                loadoutName += " ";
            }
        }

        for( int i = 0; i < LoadoutStates.Count; i++ )
        {
            var ls = LoadoutStates[i];
            if( ls.Name.ToLower() == loadoutName.ToLower() )
            {
                ApplyLoadoutState( ls );
                return;
            }
        }
    }

    /// <summary>
    /// Applies a loadout to the current player. ItemCounts must have at least as many entries as
    /// ItemNames. Items are added before the ability lookups so abilities granted by the loadout
    /// also receive its upgrade flags; the flags are assigned, so false removes an upgrade. Souls
    /// and keys are added to the current amounts.
    /// </summary>
    public void ApplyLoadoutState( RNRLoadoutState aState )
    {
        var player = GlobalData.Player;
        if( player == null )
        {
            return;
        }

        // Maximum health is set first so the heal fills the new maximum.
        player.SetMaxHealth( aState.Health );
        player.HealDamage( player.MaxHealth );
        player.HealMana( player.MaxHealth );

        player.Inventory.GainSouls( aState.SoulCount );
        player.Inventory.GainKeyEditor( aState.KeyCount );

        player.Inventory.HasShield = aState.HasShield;
        player.Inventory.HasShieldUpgradePrimary = aState.Shield1;
        player.Inventory.HasShieldUpgradeSecondary = aState.Shield2;

        for( int i = 0; i < aState.ItemNames.Count; i++ )
        {
            player.Inventory.AddItem( aState.ItemNames[i], aState.ItemCounts[i], false );
        }

        var fireball = player.Inventory.GetItem( "Fireball" ) as INVAbility;
        if( fireball != null )
        {
            fireball.HasPrimaryUpgrade = aState.Fireball1;
            fireball.HasSecondaryUpgrade = aState.Fireball2;
        }

        var blade = player.Inventory.GetItem( "Black Blade" ) as INVAbility;
        if( blade != null )
        {
            blade.HasPrimaryUpgrade = aState.Blade1;
            blade.HasSecondaryUpgrade = aState.Blade2;
        }

        var ice = player.Inventory.GetItem( "Ice Shot" ) as INVAbility;
        if( ice != null )
        {
            ice.HasPrimaryUpgrade = aState.Ice1;
            ice.HasSecondaryUpgrade = aState.Ice2;
        }

        var lightning = player.Inventory.GetItem( "Lightning" ) as INVAbility;
        if( lightning != null )
        {
            lightning.HasPrimaryUpgrade = aState.Lightning1;
            lightning.HasSecondaryUpgrade = aState.Lightning2;
        }

        var boti = player.Inventory.GetItem( "Blood of the Innocent" ) as INVBloodOfTheInnocent;
        if( boti != null )
        {
            boti.UpgradeLevel = aState.HealthPotionLevel;
        }

        player.HasGreenAmulet = aState.HasGreenAmulet;
        player.HasItemBag = aState.HasItemBag;
        player.HasDeadFinger = aState.HasDeadFinger;
        player.HasGodEye = aState.HasGodEye;
        player.HasTattoo = aState.HasTattoo;
        player.HasVampiricRing = aState.HasVampiricRing;
    }

    /// <summary>
    /// Moves the player by whole units along one axis: "Up 3" adds (0, 3, 0). The distance defaults
    /// to 1, a distance that fails to parse becomes 0, and an unknown direction leaves the vector
    /// at zero, so the player does not move.
    /// </summary>
    public void CONSOLE_MovePlayer()
    {
        if( _currentCommandArgs.Count > 0 )
        {
            string dirResult = _currentCommandArgs[0].ToLower();
            Vector3 direction = Vector3.zero;
            int distance = 1;

            if( dirResult == "right" )
            {
                direction = Vector3.right;
            }
            else if( dirResult == "left" )
            {
                direction = Vector3.left;
            }
            else if( dirResult == "up" )
            {
                direction = Vector3.up;
            }
            else if( dirResult == "down" )
            {
                direction = Vector3.down;
            }

            if( _currentCommandArgs.Count > 1 )
            {
                int.TryParse( _currentCommandArgs[1], out distance );
            }

            GlobalData.Player.transform.position += direction * distance;
        }

    }

    /// <summary>
    /// Rejoins all arguments with spaces and adds the result to the active save data's corrupt
    /// zones.
    /// </summary>
    public void CONSOLE_CorruptLevel()
    {
        if( _currentCommandArgs.Count > 0 )
        {
            string corruptName = string.Empty;
            for( int i = 0; i < _currentCommandArgs.Count; i++ )
            {
                corruptName += _currentCommandArgs[i];
                if( i < _currentCommandArgs.Count - 1 )
                {
                    corruptName += " ";
                }
            }

            GlobalData.Instance.ActiveSaveData.AddCorruptZone( corruptName );
        }
    }

    /// <summary>
    /// Passes only the first argument, so a multi-word value is cut at its first space.
    /// </summary>
    public void CONSOLE_AddSaveString()
    {
        if( _currentCommandArgs.Count > 0 )
        {
            GlobalData.Instance.ActiveSaveData.AddLevelProperty( _currentCommandArgs[0] );
        }
    }

    /// <summary>
    /// Parses "true" or "false" from the first argument, with anything else meaning false, and
    /// passes it to Steamworks ResetAllStats, where true also resets achievements; nothing happens
    /// unless Steam is initialized.
    /// </summary>
    public void CONSOLE_ResetSteamStats()
    {
        bool isAchieve = false;
        if( _currentCommandArgs.Count > 0 )
        {
            bool.TryParse( _currentCommandArgs[0].ToLower(), out isAchieve );
        }

        if( SteamManager.Initialized )
        {
            Steamworks.SteamUserStats.ResetAllStats( isAchieve );
        }
    }

    #endregion

    #region Interface

    /// <summary>
    /// Called from outside to feed the damage overlay; amounts are summed as given.
    /// </summary>
    public void IncrementDamageTaken( int aAmount )
    {
        _damageTaken += aAmount;
    }

    public void IncrementDamageDealt( int aAmount )
    {
        _damageDealt += aAmount;
    }

    public void IncrementKillCount()
    {
        _killCount++;
    }

    #endregion
}
