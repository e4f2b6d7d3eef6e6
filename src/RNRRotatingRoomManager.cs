/*
 * Runs the rotating-room puzzle. Each pressure switch, by its array index, selects a puzzle state
 * from 0 to 7, and every index of 7 or above maps to 7. A new state starts a sequence that Update
 * advances. BeginRoomRotation closes all doors, locks the switch block and destroys registered
 * dynamic objects. After MoveDelay, ApplyRoomRotation moves each room to a stored slot shifted by
 * the state and starts the dial. After the dial's duration, CompleteRoomRotation opens doors
 * between neighbouring rooms and to the fixed rooms, then unlocks the block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RNRRotatingRoomManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the last manager awakened.
    /// </summary>
    public static RNRRotatingRoomManager Instance = null;

    public RNRRotatingRoom[] RotatingRooms = new RNRRotatingRoom[0];
    public RNRPressureSwitch[] Switches = new RNRPressureSwitch[0];
    public Transform[] MinimapPositions = new Transform[0];
    public RNRDoor CentralDoorWest = null;
    public RNRDoor CentralDoorSouth = null;
    public RNRDoor CentralDoorEast = null;
    public RNRDoor BossExitDoorSouth = null;
    public RNRDoor NERoomDoorSouth = null;
    public RNRDoor SERoomDoorEast = null;
    public RNRRotatingRoomDial RoomDial = null;
    public RNRMovableObject SwitchBlock = null;
    public float MoveDelay = 1;
    public AudioClip RoomRotateSound = null;
    private RNRSoundFX _soundFX;
    private int _currentState = 0;
    private bool _isClosingDoors = false;
    private bool _isRotatingRooms = false;
    /// <summary>
    /// Taken from the rooms' positions in Start, before any rotation. These are the slots the rooms
    /// cycle through.
    /// </summary>
    private Vector3[] _roomPositions = new Vector3[0];
    private float _openDelay = 0;
    private float _timer = 0;
    private List<GameObject> _dynamicObjects = new List<GameObject>();

    public int CurrentState
    {
        get { return _currentState; }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        _soundFX = GetComponent<RNRSoundFX>();

        for (int i = 0; i < Switches.Length; i++)
        {
            if (i == 0)
                Switches[i].Activated += new EventsDelegatesAndEnums.NotifyHandler(SetPuzzleState0);
            else if (i == 1)
                Switches[i].Activated += new EventsDelegatesAndEnums.NotifyHandler(SetPuzzleState1);
            else if (i == 2)
                Switches[i].Activated += new EventsDelegatesAndEnums.NotifyHandler(SetPuzzleState2);
            else if (i == 3)
                Switches[i].Activated += new EventsDelegatesAndEnums.NotifyHandler(SetPuzzleState3);
            else if (i == 4)
                Switches[i].Activated += new EventsDelegatesAndEnums.NotifyHandler(SetPuzzleState4);
            else if (i == 5)
                Switches[i].Activated += new EventsDelegatesAndEnums.NotifyHandler(SetPuzzleState5);
            else if (i == 6)
                Switches[i].Activated += new EventsDelegatesAndEnums.NotifyHandler(SetPuzzleState6);
            else
                Switches[i].Activated += new EventsDelegatesAndEnums.NotifyHandler(SetPuzzleState7);
        }

        _roomPositions = new Vector3[RotatingRooms.Length];
        for (int i = 0; i < _roomPositions.Length; i++)
        {
            _roomPositions[i] = RotatingRooms[i].transform.position;
        }
    }

    private void Update()
    {
        // Idle unless a rotation is in progress.
        if (!_isClosingDoors && !_isRotatingRooms)
            return;

        // _timer is reset only in BeginRoomRotation and keeps counting through the rotating phase.
        // With MoveDelay 1 and a dial duration of 3, rooms move at about 1 second and doors open
        // at about 4 seconds after the start.
        if (_isClosingDoors)
        {
            if (_timer > MoveDelay)
            {
                ApplyRoomRotation();
                return;
            }
        }
        else if (_isRotatingRooms)
        {
            if (_timer > _openDelay + MoveDelay)
            {
                CompleteRoomRotation();
                return;
            }
        }

        _timer += Time.deltaTime;
    }

    private void BeginRoomRotation()
    {
        CentralDoorEast.Close();
        CentralDoorWest.Close();
        CentralDoorSouth.Close();
        BossExitDoorSouth.Close();
        NERoomDoorSouth.Close();
        SERoomDoorEast.Close();

        // Locked during rotation, and unlocked again in CompleteRoomRotation.
        if (SwitchBlock != null)
            SwitchBlock.IsInteractable = false;

        for (int i = 0; i < RotatingRooms.Length; i++)
        {
            RNRRotatingRoom room = RotatingRooms[i];
            room.CloseAllDoors();
        }

        // Registered objects are destroyed and the list is cleared before the rooms move.
        DestroyDynamicObjects();

        _isClosingDoors = true;
        _isRotatingRooms = false;
        _timer = 0;
    }

    private void ApplyRoomRotation()
    {
        _isClosingDoors = false;
        _isRotatingRooms = true;

        for (int i = 0; i < RotatingRooms.Length; i++)
        {
            RNRRotatingRoom room = RotatingRooms[i];
            // With 8 rooms and state 3, room 0 goes to slot 3 and room 6 goes to slot 1.
            int positionIndex = ((i + _currentState) % RotatingRooms.Length);

            room.MoveToPosition(_roomPositions[positionIndex]);
            // The minimap marker follows the slot, not the room.
            room.GetComponent<RNRPlayArea>().CurrentZoneSprite = MinimapPositions[positionIndex];
        }

        // The dial's total animation time becomes the wait before the doors reopen.
        _openDelay = RoomDial.SetNextState(_currentState);

        if (RoomRotateSound != null)
        {
            if (_soundFX != null)
			{
                _soundFX.PlaySFX(RoomRotateSound);
            }
			else
			{
                Debug.LogError(name + " does not have an RNRSoundFX Component, please add one");
			}
        }
    }

    public void AddDynamicObject(GameObject aGameObject)
    {
        // Duplicates are ignored, so each object is destroyed at most once per rotation.
        if (!_dynamicObjects.Contains(aGameObject))
        {
            _dynamicObjects.Add(aGameObject);
        }
    }

    private void DestroyDynamicObjects()
    {
        for (int i = 0; i < _dynamicObjects.Count; i++)
        {
            GameObject obj = _dynamicObjects[i];
            // Skips entries that were already destroyed elsewhere, which Unity reports as null.
            if (obj != null)
            {
                Destroy(obj);
            }
        }
        _dynamicObjects.Clear();
    }

    private void CompleteRoomRotation()
    {
        for (int i = 0; i < RotatingRooms.Length; i++)
        {
            RNRRotatingRoom room = RotatingRooms[i];
            // room1 is the next room in the array and room2 the previous one, both wrapping around
            // the ends.
            RNRRotatingRoom room1 = RotatingRooms[(i + 1) % RotatingRooms.Length];
            int nextIndex = i - 1;
            if (nextIndex < 0)
                nextIndex = RotatingRooms.Length - 1;
            RNRRotatingRoom room2 = RotatingRooms[nextIndex];

            // The slot is computed from the room's PositionIndex field plus the state, so which
            // doors open depends on that field's value.
            int positionIndex = ((room.PositionIndex + _currentState) % RotatingRooms.Length);

            // Each slot opens the sides that face its neighbours. A fixed outer door opens only if
            // the room has a door on the matching side. For example, in slot 1 BossExitDoorSouth
            // opens only when room.NorthDoor is set.
            switch (positionIndex)
            {
                case 0: room.OpenEastDoor(room1.WestDoor);
                        room.OpenSouthDoor(room2.NorthDoor);
                        break;
                case 1: room.OpenWestDoor(room2.EastDoor);
                        room.OpenNorthDoor(BossExitDoorSouth);
                        room.OpenEastDoor(room1.WestDoor);
                        if (room.NorthDoor != null)
                            BossExitDoorSouth.Open();
                        break;
                case 2: room.OpenWestDoor(room2.EastDoor);
                        room.OpenSouthDoor(room1.NorthDoor);
                        room.OpenNorthDoor(NERoomDoorSouth);
                        if (room.NorthDoor != null)
                            NERoomDoorSouth.Open();
                        break;
                case 3: room.OpenNorthDoor(room2.SouthDoor);
                        room.OpenWestDoor(CentralDoorEast);
                        room.OpenSouthDoor(room1.NorthDoor);
                        if (room.WestDoor != null)
                            CentralDoorEast.Open();
                        break;
                case 4: room.OpenNorthDoor(room2.SouthDoor);
                        room.OpenWestDoor(room1.EastDoor);
                        break;
                case 5: room.OpenWestDoor(room1.EastDoor);
                        room.OpenEastDoor(room2.WestDoor);
                        room.OpenNorthDoor(CentralDoorSouth);
                        if (room.NorthDoor != null)
                            CentralDoorSouth.Open();
                        break;
                case 6: room.OpenNorthDoor(room1.SouthDoor);
                        room.OpenEastDoor(room2.WestDoor);
                        room.OpenWestDoor(SERoomDoorEast);
                        if (room.WestDoor != null)
                            SERoomDoorEast.Open();
                        break;
                case 7: room.OpenNorthDoor(room1.SouthDoor);
                        room.OpenSouthDoor(room2.NorthDoor);
                        room.OpenEastDoor(CentralDoorWest);
                        if (room.EastDoor != null)
                            CentralDoorWest.Open();
                        break;
            }
        }

        if (SwitchBlock != null)
            SwitchBlock.IsInteractable = true;

        _isClosingDoors = false;
        _isRotatingRooms = false;
    }

    [RNRMessengable]
    public void SetPuzzleState0()
    {
        RotateRooms(0);
    }

    [RNRMessengable]
    public void SetPuzzleState1()
    {
        RotateRooms(1);
    }

    [RNRMessengable]
    public void SetPuzzleState2()
    {
        RotateRooms(2);
    }

    [RNRMessengable]
    public void SetPuzzleState3()
    {
        RotateRooms(3);
    }

    [RNRMessengable]
    public void SetPuzzleState4()
    {
        RotateRooms(4);
    }

    [RNRMessengable]
    public void SetPuzzleState5()
    {
        RotateRooms(5);
    }

    [RNRMessengable]
    public void SetPuzzleState6()
    {
        RotateRooms(6);
    }

    [RNRMessengable]
    public void SetPuzzleState7()
    {
        RotateRooms(7);
    }

    private void RotateRooms(int aState)
    {
        // Choosing the current state again does nothing. A different state restarts the sequence
        // from BeginRoomRotation, even while a rotation is still running.
        if (aState == _currentState)
            return;

        _currentState = aState;
        BeginRoomRotation();
    }
}
