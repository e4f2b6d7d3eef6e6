/*
 * Runs a grid toggle puzzle. Start gives each pressure switch's child toggler grid coordinates
 * from its array position and its starting presser state, then subscribes to switch activation and
 * the movable box's SwitchPressed event. When the box presses a switch, that cell and its four
 * orthogonal neighbours flip their presser state. Once every switch is active, PuzzleSolved fires
 * and all subscriptions are removed.
 */
using UnityEngine;

public class RNRForestTempleTogglePuzzle : MonoBehaviour
{
    public RNRPressureSwitch[] Switches = new RNRPressureSwitch[0];
    /// <summary>
    /// Indexed in step with Switches, so it needs at least as many entries; ResetPuzzle reads it
    /// again to restore the start.
    /// </summary>
    public bool[] StartPresserStates = new bool[0];
    public int RowLength = 3;
    public RNRSwitchPresser MovableBox;

    private RNRSwitchPresserToggler[] _pressTogglers = new RNRSwitchPresserToggler[0];
    private bool _isPuzzleStateChanged;
    private RNRMessenger _messenger;

    public event EventsDelegatesAndEnums.NotifyHandler PuzzleSolved;

    void Start ()
    {
        _messenger = GetComponent<RNRMessenger>();

        _pressTogglers = new RNRSwitchPresserToggler[Switches.Length];

        for (int x = 0; x < Switches.Length; x++)
        {
            RNRPressureSwitch lSwitch = Switches[x];
            RNRSwitchPresserToggler lToggler = lSwitch.GetComponentInChildren<RNRSwitchPresserToggler>();

            // Cells are laid out row by row: with RowLength 3, switch 7 gets X 7 % 3 = 1 and Y (7
            // - 1) / 3 = 2.
            int lXIndex = x % RowLength;
            int lYIndex = (x - lXIndex) / RowLength;
            lToggler.SetIndicies(lXIndex, lYIndex);
            lToggler.SetPresserState(StartPresserStates[x]);
            _pressTogglers[x] = lToggler;

            lSwitch.Activated += DeterminePuzzleSolve;
        }

        MovableBox.SwitchPressed += ToggleAdjacentPressers;
	}

    private void ToggleAdjacentPressers()
    {
        for (int x = 0; x < Switches.Length; x++)
        {
            RNRPressureSwitch lSwitch = Switches[x];
            // Finds the array position of the switch the box is on; if none matches, nothing
            // toggles.
            if(MovableBox.Switch == lSwitch)
            {
                int lActiveX = x % RowLength;
                int lActiveY = (x - lActiveX) / RowLength;

                ApplyToggle(lActiveX, lActiveY);
                return;
            }
        }
    }

    private void ApplyToggle(int aActiveX, int aActiveY)
    {
        for (int x = 0; x < _pressTogglers.Length; x++)
        {
            RNRSwitchPresserToggler lToggler = _pressTogglers[x];
            // Matches the active cell and its up, down, left and right neighbours by coordinates;
            // neighbours outside the grid match no toggler. For active (1,1), the cells (1,0),
            // (1,2), (0,1), (2,1) and (1,1) flip.
            if ((lToggler.XIndex == aActiveX && lToggler.YIndex == aActiveY - 1)
                || (lToggler.XIndex == aActiveX && lToggler.YIndex == aActiveY + 1)
                || (lToggler.YIndex == aActiveY && lToggler.XIndex == aActiveX - 1)
                || (lToggler.YIndex == aActiveY && lToggler.XIndex == aActiveX + 1)
                || (lToggler.XIndex == aActiveX && lToggler.YIndex == aActiveY))
            {
                lToggler.TogglePresserState();
            }
        }
    }

    private void DeterminePuzzleSolve()
    {
        for (int x = 0; x < Switches.Length; x++)
        {
            if(!Switches[x].IsActive)
            {
                return;
            }
        }

        if(PuzzleSolved != null)
        {
            PuzzleSolved.Invoke();
        }

        // After unsubscribing, later presses neither toggle cells nor raise PuzzleSolved again,
        // and ResetPuzzle does not subscribe again.
        for (int x = 0; x < Switches.Length; x++)
        {
            Switches[x].Activated -= DeterminePuzzleSolve;
        }
        MovableBox.SwitchPressed -= ToggleAdjacentPressers;
    }

    [RNRMessengable]
    public void ResetPuzzle()
    {
        for (int x = 0; x < _pressTogglers.Length; x++)
        {
            _pressTogglers[x].SetPresserState(StartPresserStates[x]);
        }
    }

    void OnDrawGizmos()
    {
    }
}
