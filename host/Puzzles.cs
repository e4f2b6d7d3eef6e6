// The zone exits and puzzles of the zone scenes: the first zone leads to the field, whose teleporter
// leads to the forest temple, a dungeon with a shortcut switch, a key lock, a spike trap, a light beam
// puzzle and rotating rooms.
using UnityEngine;

public static class Puzzles
{
	public const string Field = "WM_Field";
	public const string ForestTemple = "DUN_ForestTemple";

	public static void Create(RNRLevelData aLevelData)
	{
		switch (aLevelData.LevelName)
		{
			case HostGame.FirstZone:
				Entrance(aLevelData, "Field", new Vector3(-8f, 0f, 0f));
				Exit("ExitToField", new Vector3(-12f, 0f, 0f), Field, "StartingZone");
				break;
			case Field:
				Entrance(aLevelData, "StartingZone", new Vector3(40f, 0f, 0f));
				Exit("ExitToStartingZone", new Vector3(44f, 0f, 0f), HostGame.FirstZone, "Field");
				Entrance(aLevelData, "ForestTemple", new Vector3(0f, 36f, 0f));
				RNRZoneTeleporter teleporter = Trigger("TeleporterToForestTemple", new Vector3(0f, 40f, 0f)).AddComponent<RNRZoneTeleporter>();
				teleporter.ZoneName = ForestTemple;
				teleporter.ExitName = "Field";
				break;
			case ForestTemple:
				aLevelData.IsDungeon = true;
				Entrance(aLevelData, "Field", new Vector3(0f, -4f, 0f));
				Exit("ExitToField", new Vector3(0f, -8f, 0f), Field, "ForestTemple");
				BuildForestTemple(aLevelData);
				break;
		}
	}

	private static void Entrance(RNRLevelData aLevelData, string aName, Vector3 aPosition)
	{
		GameObject obj = Build.Obj("Entrance " + aName);
		obj.transform.position = aPosition;
		aLevelData.Entrances.Add(new RNRLevelEntrance { Name = aName, Transform = obj.transform });
	}

	/// <summary>
	/// A trigger collider whose RNRPlayerTrigger (which exits require) reports the player entering it.
	/// </summary>
	public static GameObject Trigger(string aName, Vector3 aPosition)
	{
		GameObject obj = Build.Obj(aName);
		obj.transform.position = aPosition;
		obj.AddComponent<BoxCollider>().isTrigger = true;
		obj.AddComponent<RNRPlayerTrigger>();
		return obj;
	}

	private static void Exit(string aName, Vector3 aPosition, string aLevel, string aExitName)
	{
		RNRLevelLoadTrigger exit = Trigger(aName, aPosition).AddComponent<RNRLevelLoadTrigger>();
		exit.LevelToLoad = aLevel;
		exit.ExitName = aExitName;
	}

	/// <summary>
	/// A messenger on aSender: when its event aEvent is raised, aMethod is sent to aReceiver.
	/// </summary>
	public static void Wire(GameObject aSender, string aEvent, GameObject aReceiver, string aMethod)
	{
		RNRMessenger messenger = aSender.GetComponent<RNRMessenger>() ?? aSender.AddComponent<RNRMessenger>();
		messenger.AddEventGroup();
		RNRMessageGroup group = messenger.Groups[messenger.Groups.Length - 1];
		group.Event = aEvent;
		group.AddReceiver();
		group.Messages[0].Receiver = aReceiver;
		group.Messages[0].Method = aMethod;
	}

	/// <summary>
	/// A door that is shut while its collider is on, stepping its sprite's open and close clips.
	/// </summary>
	private static RNRDoor Door(string aName, Vector3 aPosition, GameObject aParent = null)
	{
		GameObject obj = Build.Obj(aName, aParent);
		obj.transform.position = aPosition;
		obj.layer = Build.WallLayer;
		obj.AddComponent<BoxCollider>();
		obj.AddComponent<exSprite>();
		exSpriteAnimation anim = obj.AddComponent<exSpriteAnimation>();
		Sprites.AddClip(anim, "Open", false, 3);
		Sprites.AddClip(anim, "Close", false, 3);
		RNRDoor door = obj.AddComponent<RNRDoor>();
		door.OpenAnimation = "Open";
		door.CloseAnimation = "Close";
		door.OpenSound = Build.Sound("DoorOpen");
		door.CloseSound = Build.Sound("DoorClose");
		return door;
	}

	private static RNRForestTempleDoor TempleDoor(string aName, Vector3 aPosition)
	{
		GameObject obj = Build.Obj(aName);
		obj.transform.position = aPosition;
		obj.layer = Build.WallLayer;
		RNRForestTempleDoor door = obj.AddComponent<RNRForestTempleDoor>();
		door.DoorAnimation = obj.AddComponent<Animation>();
		AnimationClip open = new AnimationClip { length = 1f };
		open.AddEvent(new AnimationEvent { functionName = "DisableColliderAfterSeconds" });   // the collider goes once it is open
		door.DoorAnimation.AddClip(open, door.OpenAnim);
		door.DoorAnimation.AddClip(new AnimationClip { length = 1f }, door.CloseAnim);
		door.DustParticle = Build.Add<ParticleSystem>("Dust", obj);
		door.DoorCollider = obj.AddComponent<BoxCollider>();
		return door;
	}

	private static RNRPressureSwitch PressureSwitch(string aName, Vector3 aPosition, GameObject aParent = null)
	{
		RNRPressureSwitch plate = Build.Add<RNRPressureSwitch>(aName, aParent);
		plate.transform.position = aPosition;
		plate.Pressables = new string[] { "Player" };
		return plate;
	}

	/// <summary>
	/// The temple's doors as its level initializer saves and restores them, the shortcut switch, a
	/// key lock, a spike trap, the light beam puzzle and the rotating rooms.
	/// </summary>
	private static void BuildForestTemple(RNRLevelData aLevelData)
	{
		RNR_ForestTemple_SaveData save = aLevelData.gameObject.AddComponent<RNR_ForestTemple_SaveData>();
		save.LestraA = Build.Obj("LestraA");
		save.LestraB = Build.Obj("LestraB");
		save.LestraB.SetActive(false);
		save.MiniBossTrigger = Build.Add<BoxCollider>("MiniBossTrigger", null);
		save.MiniBossTrigger.isTrigger = true;
		save.MiniBossDoor1 = TempleDoor("MiniBossDoor1", new Vector3(0f, 20f, 0f));
		save.Puzzle2SecondDoor = TempleDoor("Puzzle2SecondDoor", new Vector3(-10f, 20f, 0f));
		save.PrimaryDoor1 = TempleDoor("PrimaryDoor1", new Vector3(0f, 24f, 0f));
		save.PrimaryDoor2 = TempleDoor("PrimaryDoor2", new Vector3(0f, 26f, 0f));
		save.PrimaryDoor3 = TempleDoor("PrimaryDoor3", new Vector3(0f, 28f, 0f));
		save.PrimaryDoor4 = TempleDoor("PrimaryDoor4", new Vector3(0f, 30f, 0f));
		save.ExtraDoor = TempleDoor("ExtraDoor", new Vector3(10f, -10f, 0f));
		save.FinalExtraDoor = TempleDoor("FinalExtraDoor", new Vector3(-10f, -10f, 0f));

		// The shortcut: stepping on the plate opens its door, which the level initializer saves.
		save.ShortCutDoor = TempleDoor("ShortCutDoor", new Vector3(10f, 0f, 0f));
		save.ShortCutPressureSwitch = PressureSwitch("ShortCutSwitch", new Vector3(6f, 0f, 0f));
		Wire(save.ShortCutPressureSwitch.gameObject, "Activated", save.ShortCutDoor.gameObject, "OpenDoor");

		// A lock that spends a key to open its door once the player comes up to it.
		RNRKeyLock keyLock = Build.Add<RNRKeyLock>("KeyLock", null);
		keyLock.transform.position = new Vector3(-6f, 1f, 0f);
		keyLock.gameObject.AddComponent<RNRSoundFX>();
		keyLock.KeySpentSound = Build.Sound("KeySpent");
		keyLock.Target = Door("KeyDoor", new Vector3(-6f, 2f, 0f)).gameObject;

		// A spike trap: its trigger makes the broadcaster raise and lower the spikes under it.
		RNRMessageBroadCaster spikes = Build.Add<RNRMessageBroadCaster>("SpikeTrap", null);
		spikes.transform.position = new Vector3(0f, 8f, 0f);
		for (int i = 0; i < 2; i++)
		{
			RNRSpikeObject spike = Build.Add<RNRSpikeObject>("Spike" + i, spikes.gameObject);
			spike.animSprite = spike.gameObject.AddComponent<exSpriteAnimation>();
			Sprites.AddClip(spike.animSprite, "SpikeUp", false, 3);
			Sprites.AddClip(spike.animSprite, "SpikeDown", false, 3);
			spike.UpAnimation = "SpikeUp";
			spike.DownAnimation = "SpikeDown";
		}
		GameObject spikeTrigger = Trigger("SpikeTrigger", new Vector3(0f, 6f, 0f));
		Wire(spikeTrigger, "PlayerEnter", spikes.gameObject, "BroadCastRaiseSpikes");
		Wire(spikeTrigger, "PlayerExit", spikes.gameObject, "BroadCastLowerSpikes");

		BuildLightPuzzle(save);
		BuildRotatingRooms(new Vector3(40f, 0f, 0f));
		BuildMapRooms();
	}

	/// <summary>
	/// The entrance room and the spike hall north of it: play areas whose triggers show the temple's
	/// minimap section, marking the room entered as found.
	/// </summary>
	private static void BuildMapRooms()
	{
		RNRMinimapSection map = Build.Add<RNRMinimapSection>("Minimap", null);
		map.Sprites = new exSprite[2];
		map.AutoShowFlags = new bool[2];
		string[] rooms = { "MapEntrance", "MapSpikeHall" };
		for (int i = 0; i < rooms.Length; i++)
		{
			map.Sprites[i] = Build.Add<exSprite>(rooms[i], map.gameObject);
			map.Sprites[i].transform.localPosition = new Vector3(0f, i, 0f);
			GameObject room = Trigger(rooms[i] + "Area", new Vector3(0f, 8f * i - 4f, 0f));
			room.GetComponent<BoxCollider>().size = new Vector3(12f, 8f, 1f);
			RNRPlayArea area = room.AddComponent<RNRPlayArea>();
			area.MinimapSection = map;
			area.CurrentZoneSprite = map.Sprites[i].transform;
		}
	}

	/// <summary>
	/// A beam shining east onto a reflector whose own beam shines north onto a light switch, which
	/// opens the light door. The beams find what they touch by raycasts on the walls' layer.
	/// </summary>
	private static void BuildLightPuzzle(RNR_ForestTemple_SaveData aSave)
	{
		LightBeam("LightSource", null, new Vector3(-20f, 10f, 0f), 0f).IsStartActive = true;

		GameObject reflector = Build.Obj("LightReflector");
		reflector.transform.position = new Vector3(-14f, 10f, 0f);
		reflector.layer = Build.WallLayer;
		reflector.AddComponent<BoxCollider>();
		reflector.AddComponent<RNRSpriteEffects>();
		reflector.AddComponent<RNRSoundFX>();
		RNRLightReflector reflect = reflector.AddComponent<RNRLightReflector>();
		reflect.ReflectBeam = LightBeam("ReflectBeam", reflector, reflector.transform.position, 90f);
		reflect.ReflectBeginSound = Build.Sound("ReflectBegin");
		reflect.ReflectEndSound = Build.Sound("ReflectEnd");

		aSave.PrimaryLightDoor = TempleDoor("PrimaryLightDoor", new Vector3(-14f, 18f, 0f));
		GameObject lightSwitch = Build.Obj("LightSwitch");
		lightSwitch.transform.position = new Vector3(-14f, 16f, 0f);
		lightSwitch.layer = Build.WallLayer;
		lightSwitch.AddComponent<BoxCollider>();
		lightSwitch.AddComponent<RNRSpriteEffects>();
		lightSwitch.AddComponent<RNRLightSwitch>().IsBlockLight = true;
		Wire(lightSwitch, "Activate", aSave.PrimaryLightDoor.gameObject, "OpenDoor");
	}

	private static RNRLightBeam LightBeam(string aName, GameObject aParent, Vector3 aPosition, float aAngle)
	{
		GameObject obj = Build.Obj(aName, aParent);
		obj.transform.position = aPosition;
		obj.transform.rotation = Quaternion.Euler(0f, 0f, aAngle);
		RNRLightBeam beam = obj.AddComponent<RNRLightBeam>();
		beam.BeamSprite = Build.Add<MeshRenderer>("BeamSprite", obj).transform;
		beam.OriginParticle = Build.Add<ParticleSystem>("OriginParticle", obj);
		beam.HitParticle = Build.Add<ParticleSystem>("HitParticle", obj);
		beam.ContactLayers = Build.WallMask;
		return beam;
	}

	// Slot i of the ring of rotating rooms around the central room, clockwise from the north-west,
	// as RNRRotatingRoomManager pairs their doors.
	private static readonly Vector3[] RoomSlots =
	{
		new Vector3(-1f, 1f, 0f), new Vector3(0f, 1f, 0f), new Vector3(1f, 1f, 0f), new Vector3(1f, 0f, 0f),
		new Vector3(1f, -1f, 0f), new Vector3(0f, -1f, 0f), new Vector3(-1f, -1f, 0f), new Vector3(-1f, 0f, 0f),
	};

	/// <summary>
	/// Eight rooms in a ring around a central room, where two plates set the puzzle state (0 and 1)
	/// and the dial shows it. Each room carries a path node at its centre; room 2 has a west door,
	/// which meets the central east door when the room turns into slot 3.
	/// </summary>
	private static void BuildRotatingRooms(Vector3 aCenter)
	{
		const float RoomSize = 10f;
		RNRRotatingRoomManager manager = Build.Add<RNRRotatingRoomManager>("RotatingRoomManager", null);
		manager.transform.position = aCenter;
		manager.gameObject.AddComponent<RNRSoundFX>();
		manager.RoomRotateSound = Build.Sound("RoomRotate");
		manager.CentralDoorWest = Door("CentralDoorWest", aCenter + new Vector3(-5f, 0f, 0f), manager.gameObject);
		manager.CentralDoorSouth = Door("CentralDoorSouth", aCenter + new Vector3(0f, -5f, 0f), manager.gameObject);
		manager.CentralDoorEast = Door("CentralDoorEast", aCenter + new Vector3(5f, 0f, 0f), manager.gameObject);
		manager.BossExitDoorSouth = Door("BossExitDoorSouth", aCenter + new Vector3(0f, 15f, 0f), manager.gameObject);
		manager.NERoomDoorSouth = Door("NERoomDoorSouth", aCenter + new Vector3(10f, 15f, 0f), manager.gameObject);
		manager.SERoomDoorEast = Door("SERoomDoorEast", aCenter + new Vector3(-15f, -10f, 0f), manager.gameObject);
		manager.Switches = new RNRPressureSwitch[]
		{
			PressureSwitch("RoomSwitch0", aCenter + new Vector3(-2f, -2f, 0f), manager.gameObject),
			PressureSwitch("RoomSwitch1", aCenter + new Vector3(2f, -2f, 0f), manager.gameObject),
		};

		AStarLite pathNodes = (AStarLite)Object.FindObjectOfType(typeof(AStarLite)) ?? Build.Add<AStarLite>("PathNodes", null);
		PathNodeLite[] network = pathNodes.PathNodeNetwork;
		System.Array.Resize(ref network, network.Length + RoomSlots.Length);

		RNRRotatingRoomDial dial = Build.Add<RNRRotatingRoomDial>("RoomDial", manager.gameObject);
		dial.RoomManager = manager;
		dial.DialArrow = Build.Obj("DialArrow", dial.gameObject).transform;
		dial.RoomIcons = new Transform[RoomSlots.Length];
		manager.RoomDial = dial;
		manager.RotatingRooms = new RNRRotatingRoom[RoomSlots.Length];
		manager.MinimapPositions = new Transform[RoomSlots.Length];
		for (int i = 0; i < RoomSlots.Length; i++)
		{
			Vector3 position = aCenter + RoomSlots[i] * RoomSize;
			GameObject obj = Build.Obj("RotatingRoom" + i);
			obj.transform.position = position;
			obj.AddComponent<RNRPlayArea>();
			RNRRotatingRoom room = obj.AddComponent<RNRRotatingRoom>();
			room.PositionIndex = i;
			room.PathNodeBounds = obj.AddComponent<RNRCameraBounds>();
			manager.RotatingRooms[i] = room;
			network[network.Length - RoomSlots.Length + i] = new PathNodeLite { Position = position, Index = network.Length - RoomSlots.Length + i };

			dial.RoomIcons[i] = Build.Obj("RoomIcon" + i, dial.gameObject).transform;
			dial.RoomIcons[i].localPosition = RoomSlots[i];
			manager.MinimapPositions[i] = Build.Obj("MinimapSlot" + i, dial.gameObject).transform;
			manager.MinimapPositions[i].localPosition = RoomSlots[i];
		}
		pathNodes.PathNodeNetwork = network;
		manager.RotatingRooms[2].WestDoor = Door("WestDoor", aCenter + RoomSlots[2] * RoomSize + new Vector3(-5f, 0f, 0f), manager.RotatingRooms[2].gameObject);
	}
}
