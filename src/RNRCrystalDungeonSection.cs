/*
 * Moves a set of child transforms up and down between stored states. Each state holds a target Y
 * and a start delay for each child. MoveToState records the children's current Ys as start points
 * and resets the timer. Update then eases each child toward its target once its delay has passed,
 * and raises StateChangeComplete after the state's MaxLength. HardSetState instead snaps the
 * children into place and raises both events in one call. A given index refers to the same child
 * in Children, _startYPositions, Delays and YPositions, so each state's arrays must be at least as
 * long as Children.
 */
using UnityEngine;

public class RNRCrystalDungeonSection : MonoBehaviour
{

    public int StartingState = 0;

    public RNRCrystalGridStateInfo[] States = new RNRCrystalGridStateInfo[0];

    public Transform[] Children = new Transform[0];

    /// <summary>
    /// The Y each child started its current transition from; it is refilled on every MoveToState.
    /// </summary>
    private float[] _startYPositions = new float[0];

    /// <summary>
    /// Seconds since the current transition began.
    /// </summary>
    private float _timer;

    /// <summary>
    /// The state being animated toward, or null when no transition is running, in which case Update
    /// does nothing.
    /// </summary>
    private RNRCrystalGridStateInfo _currentState;

    /// <summary>
    /// Index into States. MoveToState sets it at the start of a transition, not at the end.
    /// </summary>
    private int _activeState = 0;

    public event EventsDelegatesAndEnums.NotifyHandler StateChangeBegin;
    public event EventsDelegatesAndEnums.NotifyHandler StateChangeComplete;

    public int ActiveState
    {
        get
        {
            return _activeState;
        }
    }

    public string ActiveStateName
    {
        get
        {
            return States[ActiveState].Name;
        }
    }

    void Start()
    {
        _startYPositions = new float[Children.Length];
        for (int i = 0; i < _startYPositions.Length; i++)
        {
            _startYPositions[i] = Children[i].localPosition.y;
        }
        // This snaps the children to StartingState and raises both change events.
        HardSetState(StartingState);
    }

    void Update()
    {
        if (_currentState == null)
        {
            return;
        }

        for (int i = 0; i < Children.Length; i++)
        {
            Transform child = Children[i];
            // Example: delay 0.5, CurveLength 1, timer 1.0 gives time 0.5. The curve is sampled at
            // 0.5; with start Y 0, target 2 and a curve value of 0.5, y becomes 1.
            float currentdelay = _currentState.Delays[i];
            float startypos = _startYPositions[i];

            // A child whose delay has not yet elapsed keeps its current position.
            if (_timer >= currentdelay)
            {
                // The normalized time is multiplied back by CurveLength, so the curve is sampled
                // on its own time axis, clamped to between 0 and its last key.
                float time = Mathf.Clamp01((_timer - currentdelay) / _currentState.CurveLength);
                float y = startypos + ((_currentState.YPositions[i] - startypos) * _currentState.TransitionCurve.Evaluate(time * _currentState.CurveLength));
                child.localPosition = new Vector3(child.localPosition.x, y, child.localPosition.z);
            }
        }

        // MaxLength is the largest delay plus the curve length, so by this frame every child's
        // clamped time is 1. Each child therefore sits at the curve's end value before the event
        // fires.
        if (_timer >= _currentState.MaxLength)
        {
            OnStateChangeComplete();
            _currentState = null;
            return;
        }

        _timer += Time.deltaTime;
    }

    [RNRMessengableAttribute]
    public void MoveToState0()
    {
        MoveToState(0);
    }
    
	/// <summary>
	/// Each numbered wrapper above zero checks that the index exists in States before moving.
	/// </summary>
	[RNRMessengableAttribute]
	public void MoveToState1()
    {
		if (States.Length > 1)
        {
			MoveToState(1);
		}
	}

	[RNRMessengableAttribute]
	public void MoveToState2()
    {
		if (States.Length > 2)
        {
			MoveToState(2);
		}
	}
    
	[RNRMessengableAttribute]
	public void MoveToState3()
    {
		if (States.Length > 3)
        {
			MoveToState(3);
		}
	}
    
	[RNRMessengableAttribute]
	public void MoveToState4()
    {
		if (States.Length > 4)
        {
			MoveToState(4);
		}
	}
    
	[RNRMessengableAttribute]
	public void MoveToState5()
    {
		if (States.Length > 5)
        {
			MoveToState(5);
		}
	}

	public void MoveToState6()
    {
		if (States.Length > 6)
        {
			MoveToState(6);
		}
	}

    [RNRMessengableAttribute]
    public void HardSetState0()
    {
		HardSetState(0);
	}

	[RNRMessengableAttribute]
	public void HardSetState1()
    {
		if (States.Length > 1)
        {
			HardSetState(1);
		}
	}

	[RNRMessengableAttribute]
	public void HardSetState2()
    {
		if (States.Length > 2)
        {
			HardSetState(2);
		}
	}

	[RNRMessengableAttribute]
	public void HardSetState3()
    {
		if (States.Length > 3)
        {
			HardSetState(3);
		}
	}

	[RNRMessengableAttribute]
	public void HardSetState4()
    {
		if (States.Length > 4)
        {
			HardSetState(4);
		}
	}

	[RNRMessengableAttribute]
	public void HardSetState5()
    {
		if (States.Length > 5)
        {
			HardSetState(5);
		}
	}

	public void HardSetState6()
    {
		if (States.Length > 6)
        {
			HardSetState(6);
		}
	}

    /// <summary>
    /// StateChangeBegin fires before _activeState changes, so begin handlers read the old state.
    /// Complete fires afterwards, so complete handlers read the new one.
    /// </summary>
    public void HardSetState(int aIndex)
    {
        OnStateChangeBegin();
        RNRCrystalGridStateInfo state = States[aIndex];
        for (int i = 0; i < Children.Length; i++)
        {
            Transform child = Children[i];
            child.localPosition = new Vector3(child.localPosition.x, state.YPositions[i], child.localPosition.z);
        }
        _activeState = aIndex;
        OnStateChangeComplete();
    }

    /// <summary>
    /// Copies the children's current Ys into the state's targets. The loop runs over the length of
    /// Delays.
    /// </summary>
    public void SaveState(int aIndex)
    {
        RNRCrystalGridStateInfo state = States[aIndex];
        for (int i = 0; i < state.Delays.Length; i++)
        {
            state.YPositions[i] = Children[i].localPosition.y;
        }
    }

    /// <summary>
    /// Matching is exact and case-sensitive, and the first match wins. An unknown name does
    /// nothing.
    /// </summary>
    public void MoveToState(string aStateName)
    {
        for (int i = 0; i < States.Length; i++)
        {
            RNRCrystalGridStateInfo state = States[i];
            if (state.Name == aStateName)
            {
                MoveToState(i);
                return;
            }
        }
    }

    public void MoveToState(int aIndex)
    {
        _currentState = States[aIndex];
        _timer = 0.0f;
        for (int i = 0; i < _startYPositions.Length; i++)
        {
            _startYPositions[i] = Children[i].localPosition.y;
        }
        _activeState = aIndex;
        // The begin event fires after _activeState is set, so its listeners already see the new
        // ActiveStateName.
        OnStateChangeBegin();
    }


    private void OnStateChangeBegin()
    {
        if (StateChangeBegin != null)
        {
            StateChangeBegin();
        }
    }

    private void OnStateChangeComplete()
    {
        if (StateChangeComplete != null)
        {
            StateChangeComplete();
        }
    }
}

/// <summary>
/// Serializable description of one state: a name, one delay and one target Y for each child, and
/// the easing curve shared by all children.
/// </summary>
[System.Serializable]
public class RNRCrystalGridStateInfo
{
    public bool IsShowDelays;

    public bool IsShowAll;

    public string Name = string.Empty;

    /// <summary>
    /// A value of -1 marks the length as not yet computed. Once a positive value is cached, later
    /// edits to Delays or the curve no longer change it.
    /// </summary>
    private float _maxLength = -1;

    private float _curveLength = -1;

    public AnimationCurve TransitionCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    public float[] Delays = new float[0];

    public float[] YPositions = new float[0];

    /// <summary>
    /// Starts with zero delays and with targets equal to the children's current Ys.
    /// </summary>
    public RNRCrystalGridStateInfo(Transform[] aChildren, string aName)
    {
        Name = aName;
        Delays = new float[aChildren.Length];
        YPositions = new float[aChildren.Length];
        for (int i = 0; i < aChildren.Length; i++)
        {
            Delays[i] = 0;
            YPositions[i] = aChildren[i].localPosition.y;
        }
    }

    public float MaxLength
    {
        get
        {
            // Example: delays {0, 0.25, 0.5} with the default curve ending at time 1 give a
            // MaxLength of 1.5.
            if (_maxLength <= 0)
            {
                float maxdelay = 0;
                for (int i = 0; i < Delays.Length; i++)
                {
                    float delay = Delays[i];
                    if (delay > maxdelay)
                    {
                        maxdelay = delay;
                    }
                }
                _maxLength = maxdelay + CurveLength;
            }
            return _maxLength;
        }
    }

    public float CurveLength
    {
        get
        {
            if (_curveLength <= 0)
            {
                // The time of the curve's last key, which is 1 for the default curve.
                _curveLength = TransitionCurve.keys[TransitionCurve.length - 1].time;
            }
            return _curveLength;
        }
    }
}
