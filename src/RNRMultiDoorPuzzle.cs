using UnityEngine;

/// <summary>
/// Doors open in proportion to how many switches are pressed; colliders switch off only when all
/// are pressed. Switches, SwitchLevelProperties and SwitchBoxes are matched by index and need equal
/// lengths.
/// </summary>
public class RNRMultiDoorPuzzle : MonoBehaviour
{
    public RNRSwitch[] Switches = new RNRSwitch[0];
    public Animation[] Doors = new Animation[0];
    public ParticleSystem[] DoorParticles = new ParticleSystem[0];
    public Collider[] DoorColliders = new Collider[0];
    public string OpenAnim = string.Empty;
    public string[] SwitchLevelProperties = new string[0];
    public Transform[] SwitchBoxes = new Transform[0];

    [Range(0.1f, 1.0f)]
    public float AnimSpeed = 0.25f;

    private float _animTimer = 0.0f;
    private int _direction = 0;
    private float _animLength = 0.0f;
    private float _desiredTime = 0.0f;
    private int _activeSwitches = 0;

    // Use this for initialization
    private void Start()
    {
        // The clip length is read from the first door, so Doors must not be empty and every door
        // needs the same clip.
        var openClip = Doors[0].GetClip(OpenAnim);

        // initialize the animation times and direction
        _animTimer = 0.0f;
        _desiredTime = 0.0f;
        _animLength = openClip.length;

        // set the callbacks for the switches
        for (int switchIndex = 0; switchIndex < Switches.Length; switchIndex++)
        {
            var switchObject = Switches[switchIndex];
            switchObject.Activated += SetDoorState;
        }

        // stop all doors
        for (int objectIndex = 0; objectIndex < Doors.Length; objectIndex++)
        {
            var door = Doors[objectIndex];
            // Playing at speed zero keeps each door frozen at a pose set by hand through time.
            door.Play(OpenAnim);
            door[OpenAnim].speed = 0.0f;
        }

        StartCoroutine("SetupInitialPuzzleState");
    }

    private void SetDoorState()
    {
        // update the number of active switches
        _activeSwitches = 0;

        for (int switchIndex = 0; switchIndex < Switches.Length; switchIndex++)
        {
            var switchObject = Switches[switchIndex];

            // A pressed switch is disabled, so it stays counted, and its level property is saved
            // as well.
            if (switchObject.IsActive)
            {
                _activeSwitches++;

                // update the level properties
                GlobalData.Instance.ActiveSaveData.AddLevelProperty(SwitchLevelProperties[switchIndex]);

                // prevent the switch from updating
                switchObject.Disable();
            }
        }

        // determine the amount of time the animation should play
        _desiredTime = _animLength * ((float)_activeSwitches / (float)Switches.Length);
        _direction = _desiredTime > _animTimer ? 1 : -1;

        // activate particles to design the end points
        for (int particleIndex = 0; particleIndex < DoorParticles.Length; particleIndex++)
        {
            DoorParticles[particleIndex].Play();
        }
    }

    /// <summary>
    /// Restores saved progress by moving each recorded box onto its switch, which then presses the
    /// switch again.
    /// </summary>
    private System.Collections.IEnumerator SetupInitialPuzzleState()
    {
        // wait until the end of frame so that the scene can get initialized
        yield return new WaitForEndOfFrame();

        // wait one more frame, which allows the box rigidbody to properly settle
        yield return new WaitForEndOfFrame();

        for (int switchIndex = 0; switchIndex < Switches.Length; switchIndex++)
        {
            var switchProperty = SwitchLevelProperties[switchIndex];
            var switchBox = SwitchBoxes[switchIndex];
            var switchObject = Switches[switchIndex];

            // check if the the switch should be active
            if (GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(switchProperty))
            {
                // update the position of the box to overlap the switch
                switchBox.position = switchObject.transform.position;
            }
        }
    }

    private void LateUpdate()
    {
        // should only update when needed
        if (_animTimer != _desiredTime)
        {
            // the new animation time
            _animTimer += Time.deltaTime * _direction;

            // limit the timer
            if ((_direction < 0 && _animTimer < _desiredTime) || (_direction > 0 && _animTimer > _desiredTime))
            {
                _animTimer = _desiredTime;
                _direction = 0;

                // turnoff each door particle system
                for (int particleIndex = 0; particleIndex < DoorParticles.Length; particleIndex++)
                {
                    DoorParticles[particleIndex].Stop();
                }

                // set the time
                for (int doorIndex = 0; doorIndex < Doors.Length; doorIndex++)
                {
                    Doors[doorIndex][OpenAnim].normalizedTime = _desiredTime / _animLength;
                }
            }

            // update the animation times
            for (int i = 0; i < Doors.Length; i++)
            {
                Doors[i][OpenAnim].time = _animTimer;
            }

            // update the animation timer
            _animTimer += Time.deltaTime * _direction * AnimSpeed;
        }

        SetColliderState();
    }

    private void SetColliderState()
    {
        // With every switch active the colliders turn off so the doors can be passed.
        bool isActive = _activeSwitches != Switches.Length ? true : false;

        for (int objectIndex = 0; objectIndex < DoorColliders.Length; objectIndex++)
        {
            DoorColliders[objectIndex].enabled = isActive;
        }
    }
}
