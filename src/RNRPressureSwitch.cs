using UnityEngine;

public class RNRPressureSwitch : RNRSwitch 
{
    /// <summary>
    /// The tags that can press the pressure plate
    /// </summary>
    public string[] Pressables = new string[0];

    /// <summary>
    /// Is the pressure plate currently being pressed?
    /// </summary>
    public bool IsPressed;

    public bool CanBeReleased = true;

    /// <summary>
    /// distance the object needs to be from the pressure plate.
    /// </summary>
    public float PressRadius = 1;

    public bool IsRequireFrozenEnemies;

	// Use this for initialization
	protected override void Start () 
    {
        base.Start();
	}
	
	// Update is called once per frame
	protected override void Update()
    {
        base.Update();

        // Ensure switch is enabled
        if (!IsActivatable)
        {
            return;
        }

        DeterminePressed();
	}

    /// <summary>
    /// Determine if a RNRSwitchPresser is close enough and has the right tag to press the switch.
    /// </summary>
    void DeterminePressed()
    {
        // GO THROUGH PRESSERS
        for (int j = 0; j < RNRSwitchPresser.Pressers.Count; j++)
        {
            RNRSwitchPresser presser = RNRSwitchPresser.Pressers[j];

            // Distance is measured in the XY plane only; Vector2 conversion drops z.
            float dist = Vector2.Distance(presser.Origin.position, transform.position);

            // IGNORE DIS PRESSURE PLATE
            if (presser.enabled == false || presser.CanApplyPressure == false || 
                dist > presser.PressRadius + PressRadius)
            {
                continue;
            }

            // GO THROUGH PRESSABLES
            for (int i = 0; i < Pressables.Length; i++)
            {
                string tag = Pressables[i];

                if (presser.tag == tag)
                {
                    // With IsRequireFrozenEnemies, an enemy that has no health component still
                    // presses the plate.
                    if (tag == "Enemy" && IsRequireFrozenEnemies)
                    {
                        RNRHealthComponent health = presser.GetComponent<RNRHealthComponent>();
                        if (health != null && health.IsFrozen == false)
                        {
                            continue;
                        }
                    }
                    // PRESS PLATE
                    PressPlate(presser);
                    // The first matching presser wins, and the plate is not released in the same
                    // frame.
                    return;
                }
            }
        }

        // RELEASE PLATE
        if (IsPressed && CanBeReleased)
        {
            // Reached only when no presser qualified this frame, so a releasable plate releases as
            // soon as the last presser leaves.
            ReleasePlate();
        }
    }

    /// <summary>
    /// Press the pressure plate
    /// </summary>
    /// <param name="aPresser"></param>
    void PressPlate(RNRSwitchPresser aPresser)
    {
        // Guards against re-activating every frame while held; SetSwitch and Activate run only on
        // the press edge.
        if (IsPressed)
        {
            return;
        }

        IsPressed = true;
        aPresser.SetSwitch(this);
        Activate();
    }

    void ReleasePlate()
    {
        IsPressed = false;
        Deactivate();
    }

    public void AddPressable()
    {
        ResizePressables(Pressables.Length + 1);
    }

    public void RemovePresable()
    {
        ResizePressables(Pressables.Length - 1);
    }

    private void ResizePressables(int aNewValue)
    {
        // Clamped at zero, so removing from an empty list leaves it empty instead of throwing.
        int count = Mathf.Max(aNewValue, 0);
        string[] newNames = Pressables;
        Pressables = new string[count];

        for (int i = 0; i < Pressables.Length; i++)
        {
            if (i < newNames.Length)
            {
                Pressables[i] = newNames[i];
            }
        }
    }
}
