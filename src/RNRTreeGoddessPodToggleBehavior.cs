using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens one random living pod at a time for that pod's interval; once every pod is dead the boss
/// moves to its final form.
/// </summary>
public class RNRTreeGoddessPodToggleBehavior : RNRActivateBehavior
{
    public RNRAIBehaviorHandler TreeSpirit;
    public float StartDelay = 3;

    public float ToggleSpacing = 1;
    private bool _isTogglingPods;
    private float _timer;

    public RNR_MON_Tree_Pod_Anim_Controller[] Pods = new RNR_MON_Tree_Pod_Anim_Controller[0];
    private List<RNR_MON_Tree_Pod_Anim_Controller> _remainingPods = new List<RNR_MON_Tree_Pod_Anim_Controller>();
    private RNR_MON_Tree_Pod_Anim_Controller _activePod;

    private bool _behaviorActivated;

    public float[] ToggleIntervals = new float[0];
    private float _toggleInterval;

    protected override void Start()
    {
        base.Start();

        // Pods and ToggleIntervals are matched by index, so both arrays must have the same length
        // and order.
        _remainingPods.AddRange(Pods);

        TreeSpirit.enabled = false;

        for (int i = 0; i < Pods.Length; i++)
        {
            Pods[i].PodHealth.Killed += DetermineBehaviorEnd;
        }

        BehaviorStarted += BeginPodToggleBehavior;
    }

    private void DetermineBehaviorEnd()
    {
        // A pod has been killed -
        // If it's the last pod, start the end of the boss fight

        int livingPods = 0;
        // Counts every pod again instead of keeping a tally, so duplicate or repeated Killed
        // events do no harm.
        for (int i = 0; i < Pods.Length; i++)
        {
            if (Pods[i].PodHealth.IsAlive)
            {
                livingPods++;
            }
        }

        if (livingPods == 0)
        {
            Handler.ActivateBehavior<RNRTreeGoddessFinalFormBehavior>();
            // The spirit is asked to finish its path rather than stop on the spot.
            TreeSpirit.GetComponentInChildren<RNRTreeSnakeWanderBehavior>().EndWanderBehavior();
        }
    }

    private void BeginPodToggleBehavior(RNRAIBehavior aBehavior)
    {
        _behaviorActivated = true;
        TreeSpirit.enabled = true;
    }

    protected override void Update()
    {
        // Keeps taking back control until the behavior has started once.
        if (!_behaviorActivated && Handler.CurrentBehavior != this)
        {
            Handler.ActivateBehavior<RNRTreeGoddessPodToggleBehavior>();
        }
    }

    public override bool Perform()
    {
        if (!_isTogglingPods)
        {
            // If we're waiting to start opening a pod -
            if(_timer > StartDelay)
            {
                // Start toggling the active pod -

                ToggleNextPod();
                TreeSpirit.enabled = true;
				return false;
            }
        }
        else
        {
            // If the timer to close a pod is up, start toggling the next pod
            if (_timer > _toggleInterval || _activePod == null || _activePod.PodHealth.HitPoints == 0)
            {
                ToggleNextPod();
            }
        }

        _timer += Time.deltaTime;

        return false;
    }

    private void ToggleNextPod()
    {
        _isTogglingPods = true;
        _timer = 0;

        if (_activePod != null)
        {
            _activePod.ClosePod();
        }

        // Refresh the pod list if we're out of pods to toggle
        if (_remainingPods.Count == 0)
        {
            for (int i = 0; i < Pods.Length; i++)
            {
                RNR_MON_Tree_Pod_Anim_Controller pod = Pods[i];

                if (pod != null && pod.PodHealth.HitPoints > 0)
                {
                    _remainingPods.Add(pod);
                }
            }
        }

        // If we had run out of Pods, then the boss fight is over
        // Go to the final behavior
        if (_remainingPods.Count == 0)
        {
            Handler.ActivateBehavior<RNRTreeGoddessFinalFormBehavior>();
            return;
        }

        _activePod = _remainingPods[UnityEngine.Random.Range(0, _remainingPods.Count)];
        _remainingPods.Remove(_activePod);

        for (int i = 0; i < Pods.Length; i++)
        {
            RNR_MON_Tree_Pod_Anim_Controller pod = Pods[i];

            if (pod == _activePod)
            {
                // If the active pod is not found in Pods, the previous interval is kept.
                _toggleInterval = ToggleIntervals[i];
                break;
            }
        }

        _activePod.OpenPod(ToggleSpacing);
    }
}
