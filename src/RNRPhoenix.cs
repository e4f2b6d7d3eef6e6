using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the phoenix between its perches: once the rise behaviour has it hovering at the top and
/// flapping for SwoopDelay seconds, it swoops through the player to another free perch. The
/// sprite animation events call the state setters as each clip ends.
/// </summary>
public class RNRPhoenix : MonoBehaviour
{
    public RNRPhoenixPerch Perch;
    public RNRPhoenixSwoopBehavior SwoopBehavior;
    public RNRPhoenixRiseBehavior RiseBehavior;

    public float SwoopDelay = 1.0f;
    public float MinDamagePercent = 0.25f;
    public float MaxDamagePercent = 0.75f;

    private RNRActor _actor;
    private RNRAIBehaviorHandler _handler;
    private float _hoverTimer;

    private void Start()
    {
        _actor = GetComponent<RNRActor>();
        _handler = GetComponent<RNRAIBehaviorHandler>();

        if (SwoopBehavior == null)
        {
            SwoopBehavior = _handler.GetBehavior<RNRPhoenixSwoopBehavior>();
        }
        if (RiseBehavior == null)
        {
            RiseBehavior = _handler.GetBehavior<RNRPhoenixRiseBehavior>();
        }

        // A spawned phoenix knows no perch yet and takes the nearest free one.
        if (Perch == null)
        {
            RNRPhoenixPerch nearest = null;
            float nearestDistance = float.MaxValue;
            foreach (RNRPhoenixPerch perch in FindObjectsOfType<RNRPhoenixPerch>())
            {
                float distance = Vector2.Distance(perch.PerchPoint.position, transform.position);
                if (perch.IsFreeFor(this) && distance < nearestDistance)
                {
                    nearest = perch;
                    nearestDistance = distance;
                }
            }

            if (nearest != null)
            {
                nearest.SetToPerch(this);
            }
        }
    }

    private void Update()
    {
        bool isHovering = _handler.CurrentBehavior == RiseBehavior && RiseBehavior.IsSwoopReady
            && _actor.CurrentAnimationState != null && _actor.CurrentAnimationState.Name == "Flap";

        if (!isHovering || Perch == null)
        {
            _hoverTimer = 0.0f;
            return;
        }

        _hoverTimer += Time.deltaTime;
        if (_hoverTimer > SwoopDelay)
        {
            _hoverTimer = 0.0f;
            BeginSwoop();
        }
    }

    /// <summary>
    /// The swoop is set up from the current perch, so the new perch is taken only after the swoop
    /// has started. With no other free perch the phoenix swoops back to its own.
    /// </summary>
    private void BeginSwoop()
    {
        List<RNRPhoenixPerch> perches = new List<RNRPhoenixPerch>();
        foreach (RNRPhoenixPerch perch in FindObjectsOfType<RNRPhoenixPerch>())
        {
            if (perch != Perch && perch.IsFreeFor(this))
            {
                perches.Add(perch);
            }
        }

        RNRPhoenixPerch nextPerch = (perches.Count > 0) ? perches[Random.Range(0, perches.Count)] : Perch;

        SwoopBehavior.BeginSwoop(nextPerch, MinDamagePercent, MaxDamagePercent);
        if (_handler.CurrentBehavior == SwoopBehavior)
        {
            SwoopBehavior.CalculateMovePath();
            nextPerch.SetToPerch(this);
        }
    }

    public void SetFlightState()
    {
        RiseBehavior.IsRising = true;
        _actor.SetAnimationState("Flap");
    }

    public void SetFlapState()
    {
        _actor.SetAnimationState("Flap");
    }

    public void SetFireballState()
    {
        _actor.SetAnimationState("Fireball");
    }

    public void BeginFireParticles()
    {
        SwoopBehavior.FireParticles.Play();
    }
}
