/*
 * Gives a switch presser a grid position and lets a puzzle set or flip whether it applies
 * pressure; the coordinates are stored as given and exposed read-only.
 */
using UnityEngine;

[RequireComponent(typeof(RNRSwitchPresser))]
public class RNRSwitchPresserToggler : MonoBehaviour
{
    private RNRSwitchPresser _switchPresser;
    private int _xIndex;
    private int _yIndex;

    public int XIndex
    {
        get
        {
            return _xIndex;
        }
    }

    public int YIndex
    {
        get
        {
            return _yIndex;
        }
    }

    /// <summary>
    /// Caching the presser in Awake makes it available when a puzzle's Start calls SetPresserState
    /// for objects active at load.
    /// </summary>
    void Awake ()
    {
        _switchPresser = GetComponent<RNRSwitchPresser>();
	}

    public void TogglePresserState()
    {
        _switchPresser.CanApplyPressure = !_switchPresser.CanApplyPressure;
    }

    public void SetPresserState(bool aState)
    {
        _switchPresser.CanApplyPressure = aState;
    }

    public void SetIndicies(int aXIndes, int aYIndex)
    {
        _xIndex = aXIndes;
        _yIndex = aYIndex;
    }
}
