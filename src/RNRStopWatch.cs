using System;
using UnityEngine;

/// <summary>
/// Counts up to TargetTime, raises TimeReached, then either loops or resets and stops; it can also
/// draw a countdown over the UI.
/// </summary>
public class RNRStopWatch : MonoBehaviour
{
    // whether or not the timer should be shown in the gui
    public bool IsShowGUI = false;

    // the prefab necessary to create the counter
    public GameObject CounterPrefab;

    // the offset to use for the counter
    public Vector3 CounterOffset = Vector3.zero;

    // number of decimal places to display when giving the time
    public int DecimalPlaces = 2;

    // whether or not the remaining time should be shown
    public bool IsShowRemainingTime = true;

    // the time for the stopwatch to stop
    public float TargetTime = 200.0f;

    // the alarm timer to associate with this stopwatch
    public RNRAlarmTimer AlarmTimer;

    // the current timer value
    private float _timer;

    public bool IsBeginOnStart = false;
    public bool IsLooping = false;

    private exSpriteFont _counter;
    private RNRMessenger _messenger;

    public event EventsDelegatesAndEnums.NotifyHandler TimeReached;

    private void Start()
    {
        _messenger = GetComponent<RNRMessenger>();

        _timer = 0.0f;
        if (IsShowGUI)
        {
            GameObject counterObj = (GameObject)Instantiate(CounterPrefab, transform.position + CounterOffset, Quaternion.identity);
            _counter = counterObj.GetComponent<exSpriteFont>();
            // The counter stays hidden until StartTimer runs.
            _counter.enabled = false;
        }

        // TimeReached is subscribed in Start, so an AlarmTimer assigned later is never hooked up.
        if (AlarmTimer != null)
        {
            TimeReached += AlarmTimer.PlayCompleteSound;
        }

        if (IsBeginOnStart)
        {
            StartTimer();
        }
        else
        {
            // StopTimer disables this component, so Update does not run until StartTimer is
            // called.
            StopTimer();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // deactivate and stop if we are past the desired time
        if (_timer > TargetTime)
        {
            // call the time reached callback
            OnTimeReached();

            if (IsLooping)
            {
                RestartTimer();
            }
            else
            {
                // Resetting disables the component; returning skips the update that would
                // otherwise follow.
                ResetTimer();
                return;
            }
        }

        // update the alarm timer
        if (AlarmTimer != null)
        {
            AlarmTimer.UpdateAlarmTimer(TargetTime, _timer);
        }

        // update the timer
        _timer += Time.deltaTime;

        // set the gui
        SetCounterText();
    }

    [RNRMessengable]
    public void StartTimer()
    {
        // activate the update
        enabled = true;

        if (_counter != null)
        {
            _counter.enabled = true;
            SetCounterText();
        }

        if (AlarmTimer != null)
        {
            AlarmTimer.BeginAlarmTimer();
        }
    }

    [RNRMessengable]
    public void StopTimer()
    {
        enabled = false;

        if (_counter != null)
        {
            _counter.enabled = false;
        }

        if (AlarmTimer != null)
        {
            AlarmTimer.StopAlarmTimer();
        }
    }

    [RNRMessengable]
    public void RestartTimer()
    {
        // Clearing the time before StartTimer means the counter shows the fresh value straight
        // away.
        _timer = 0f;
        StartTimer();
    }

    [RNRMessengable]
    public void ResetTimer()
    {
        _timer = 0f;
        StopTimer();
    }

    public void OnTimeReached()
    {
        if (TimeReached != null)
        {
            TimeReached();
        }
    }

    private void SetCounterText()
    {
        if (_counter == null)
        {
            return;
        }

        // set the gui
        float displayValue = IsShowRemainingTime ? (float)Math.Round(TargetTime - _timer, DecimalPlaces) : (float)Math.Round(_timer, DecimalPlaces);

        // The clamp hides the overshoot on the last frame, so the display never goes below 0 or
        // above TargetTime.
        displayValue = Mathf.Clamp(displayValue, 0.0f, TargetTime);
        _counter.text = displayValue.ToString();

        // The counter lives in UI space, so its world position is mapped through the viewport from
        // the game camera to the UI camera.
        if (GlobalData.GameCamera != null && GlobalData.UIManager.Camera != null)
        {
            Vector3 viewportPos = GlobalData.GameCamera.Camera.WorldToViewportPoint(transform.position + CounterOffset);
            // The counter is pulled one unit toward the camera so it draws in front.
            _counter.transform.position = GlobalData.UIManager.Camera.ViewportToWorldPoint(viewportPos) - Vector3.forward;
        }
    }
}
