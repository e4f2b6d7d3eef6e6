/*
 * States for a laser's movement cycle, a ruin gladiator's attack modes and a tentacle boss.
 * LaserMovementState is declared in the global namespace.
 */
using UnityEngine;
using EventsDelegatesAndEnums;



public enum LaserMovementState
{
    MoveToStart,
    LaserIn,
    Strafing,
    LaserOut,
    ReturnToStart,
}

namespace EventsDelegatesAndEnums
{
    public enum RuinGladiatorState
    {
        Normal,
        Dash,
        Launcher,
        Summon,
    }

    public enum TentacleBossState
    {
        Falling, Roaming, Rising,
    }
}
