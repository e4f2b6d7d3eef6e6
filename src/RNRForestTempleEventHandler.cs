/*
 * Runs a forest temple's switch and door puzzles. Start subscribes a handler to each switch's
 * Activate event. Each handler checks that its door is still closed and, for multi-switch puzzles,
 * that every switch is active, then usually starts a cutscene coroutine. Every cutscene follows
 * one pattern: PrepCutscene points the camera at a new empty object, which slides linearly to a
 * target; the doors open after a delay; the camera slides back to the player; and EndCutscene
 * restores following and destroys the object. The _cameraStart field holds the start of each slide
 * and is shared by all coroutines.
 */
using UnityEngine;
using System.Collections;

public class RNRForestTempleEventHandler : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Start by the RNRCutsceneTrigger on this same object, so any value set in the
    /// Inspector is ignored and that component must be present.
    /// </summary>
    public RNRCutsceneTrigger CutsceneTrigger;
    /// <summary>
    /// Played through PlayDefaultWithDelay at the start of the cutscenes, except the tutorial and
    /// the two extra-door cutscenes, which play no sound.
    /// </summary>
    public RNRSoundFX AudioSource;
    //Begin Puzzle Variables
    public RNRLightSwitch TUTOptionalSwitch;
    public RNRForestTempleDoor TUTOptionalDoor;
    public Transform TUTCameraTarget;
    /// <summary>
    /// Start point of the current camera slide; PrepCutscene writes it for the outward slide and
    /// each coroutine writes it again before the return slide.
    /// </summary>
    private Vector3 _cameraStart = Vector3.zero;
    /// <summary>
    /// Each puzzle group has three timings. The move length, in seconds, is used for both the
    /// outward and the return slide. The open delay is waited after the camera reaches the target
    /// and before the door opens, and the open wait after that before the camera starts back.
    /// </summary>
    public float TUTCameraMoveInLength = 2f;
    public float TUTDoorOpenDelay = 1f;
    public float TUTDoorOpenWait = 1f;

    public RNRForestTempleDoor PUZ1PrimaryDoor;
    /// <summary>
    /// Every element must be assigned because Start subscribes to each one; the primary door opens
    /// only once all of them report IsActive.
    /// </summary>
    public RNRLightSwitch[] PUZ1PrimarySwitches = new RNRLightSwitch[3];
    public RNRLightSwitch PUZ1OptionalSwitch;
    /// <summary>
    /// OpenPUZ1OptionalDoor reads element 0 as the open state for the whole set, so at least one
    /// door must be assigned.
    /// </summary>
    public RNRForestTempleDoor[] PUZ1OptionalDoors = new RNRForestTempleDoor[0];
    public Transform PUZ1PrimaryCamTarget;
    public Transform PUZ1OptionalCamTarget;
    public float PUZ1PrimaryCamMoveLength = 2f;
    public float PUZ1PrimaryOpenDelay = 1f;
    public float PUZ1PrimaryOpenWait = 1f;
    public float PUZ1OptionalCamMoveLength = 2f;
    public float PUZ1OptionalOpenDelay = 1f;
    public float PUZ1OptionalOpenWait = 1f;

    public RNRLightSwitch PUZ2OptionalSwitch;
    public RNRForestTempleDoor PUZ2OptionalDoor;
    public RNRLightSwitch PUZ2SecondSwitch;
    public RNRForestTempleDoor PUZ2SecondDoor;
    public Transform PUZ2OptionalCamTarget;
    /// <summary>
    /// LestraA is hidden and LestraB shown when PUZ2SecondDoor opens; both are hidden when the PUZ4
    /// block door cutscene starts.
    /// </summary>
    public GameObject LestraA;
    public GameObject LestraB;
    public float PUZ2CamMoveLength = 2f;
    public float PUZ2DoorOpenDelay = 1f;
    public float PUZ2DoorOpenWait = 1f;
  
    public RNRLightSwitch PUZ_Extra_Switch;
    public RNRForestTempleDoor PUZ_Extra_Door;
    public Transform PUZ_Extra_Door_CamTarget;
    public float PUZExtraMoveLength = 2f;
    public float PUZExtraOpenDelay = 1f;
    public float PUZExtraOpenWait = 1f;

    public RNRLightSwitch PUZ_FinalExtra_Switch;
    public RNRForestTempleDoor PUZ_FinalExtra_Door;
    public Transform PUZ_FinalExtra_Door_CamTarget;
    public float PUZFinalExtraMoveLength = 2f;
    public float PUZFinalExtraOpenDelay = 1f;
    public float PUZFinalExtraOpenWait = 1f;

    public RNRLightSwitch PUZ5PrimarySwitch;
    public RNRLightSwitch PUZ5OptionalSwitch;
    /// <summary>
    /// Every switch in this array must be active before all doors in PUZ4PrimaryDoors open
    /// together; door element 0 stands for the whole group's open state.
    /// </summary>
    public RNRLightSwitch[] PUZ4PrimarySwitches = new RNRLightSwitch[8];
    public RNRForestTempleDoor[] PUZ4PrimaryDoors = new RNRForestTempleDoor[4];
    public RNRForestTempleDoor PUZ5OptionalDoor;
    public RNRForestTempleDoor PUZ4BlockDoor;
    public Transform PUZ5OptionalCamTarget;
    public Transform PUZ4BlockDoorCamTarget;
    public Transform PUZ4PrimaryCamTarget;
    public float PUZ5OptionalCamMoveLength = 2f;
    public float PUZ5DoorOpenDelay = 1f;
    public float PUZ5DoorOpenWait = 1f;
    public float PUZ4BlockDoorCamMoveLength = 2f;
    public float PUZ4BlockDoorOpenDelay = 1f;
    public float PUZ4BlockDoorOpenWait = 1f;
    public float PUZ4PrimaryCamMoveLength = 2f;
    public float PUZ4PrimaryOpenDelay = 1f;
    public float PUZ4PrimaryOpenWait = 1f;

    //End Puzzle Variables

	void Start ()
    {
        // Every switch field below must be assigned: a null one throws at its line and leaves all
        // later switches unsubscribed.
        CutsceneTrigger = GetComponent<RNRCutsceneTrigger>();
        //Hook up switches
        TUTOptionalSwitch.Activate += OpenOptionalDoor1;

        for (int x = 0; x < PUZ1PrimarySwitches.Length; x++)
        {
            // All primary switches share one handler that rechecks every switch, so the order in
            // which they are activated does not matter.
            PUZ1PrimarySwitches[x].Activate += DeterminePUZ1DoorOpen;
        }
        PUZ1OptionalSwitch.Activate += OpenPUZ1OptionalDoor;

        PUZ2OptionalSwitch.Activate += OpenPUZ2OptionalDoor;

        PUZ2SecondSwitch.Activate += OpenPUZ2SecondDoor;

        PUZ_Extra_Switch.Activate += OpenPUZ_Extra_Switch;

        PUZ_FinalExtra_Switch.Activate += OpenPUZ_FinalExtra_Switch;

        PUZ5OptionalSwitch.Activate += OpenPUZ5OptionalDoor;

        // PUZ5PrimarySwitch drives the PUZ4 block door, not a PUZ5 door.
        PUZ5PrimarySwitch.Activate += OpenPUZ4BlockDoor;

        for (int x = 0; x < PUZ4PrimarySwitches.Length; x++)
        {
            PUZ4PrimarySwitches[x].Activate += OpenPUZ4PrimaryDoors;
        }
	}

    //Tutorial Optional Door 1
    private void OpenOptionalDoor1()
    {
        // A coroutine started by name must match its method name exactly, so renaming any of the
        // IEnumerator methods below also needs the string changed.
        StartCoroutine ("TUTOptionalDoorCutscene");
    }

    /// <summary>
    /// Shows the slide used by every cutscene. With TUTCameraMoveInLength 2 and a steady 0.5 s
    /// frame time, ratio runs 0, 0.25, 0.5, 0.75, 1 over five frames. The last frame places the
    /// camera exactly on the target before the loop ends.
    /// </summary>
    private IEnumerator TUTOptionalDoorCutscene()
    {
        GameObject dummyTarget = PrepCutscene ();

        bool camReachedTarget = false;
        float timer = 0;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / TUTCameraMoveInLength);
            MoveCameraToPosition (_cameraStart, TUTCameraTarget.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            // WaitForEndOfFrame advances the slide once per frame, and accumulating Time.deltaTime
            // makes the slide take the set seconds whatever the frame rate.
            yield return new WaitForEndOfFrame ();
        }

        yield return new WaitForSeconds (TUTDoorOpenDelay);

        TUTOptionalDoor.OpenDoor();

        yield return new WaitForSeconds (TUTDoorOpenWait);

        camReachedTarget = false;
        timer = 0;
        // The return slide starts from wherever the camera is now. The player's VisualCenter is
        // read again every frame, so the camera ends on the player even if they have moved.
        _cameraStart = GlobalData.GameCamera.transform.position;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / TUTCameraMoveInLength);
            MoveCameraToPosition (_cameraStart, GlobalData.Player.VisualCenter.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        // Hands the camera back to player following and destroys the empty target, only after the
        // return slide is done.
        EndCutscene (dummyTarget);
    }

    //Puzzle 1 Primary Doors
    private void DeterminePUZ1DoorOpen()
    {
        // Once the door is open, later switch activations return here and do not replay the
        // cutscene.
        if (PUZ1PrimaryDoor.IsOpen)
        {
            return;
        }

        // Any inactive switch aborts; the cutscene starts only when every primary switch is
        // active.
        for (int x = 0; x < PUZ1PrimarySwitches.Length; x++)
        {
            if (!PUZ1PrimarySwitches [x].IsActive)
            {
                return;
            }
        }
        StartCoroutine ("PUZ1PrimaryDoorCutscene");
    }

    //Puzzle 1 Optional Doors
    private void OpenPUZ1OptionalDoor()
    {
        // The first optional door stands for the whole set, since PUZ1OptionalDoorCutscene opens
        // all of them in one step.
        if (PUZ1OptionalDoors[0].IsOpen)
        {
            return;
        }
        StartCoroutine ("PUZ1OptionalDoorCutscene");
    }

    //Puzzle 2 Optional Doors
    private void OpenPUZ2OptionalDoor()
    {
        if (PUZ2OptionalDoor.IsOpen)
        {
            return;
        }

        StartCoroutine ("PUZ2OptionalCutscene");

    }

    /// <summary>
    /// Unlike the other handlers, this opens its door at once with no cutscene, camera move or
    /// sound, and swaps LestraA for LestraB in the same call.
    /// </summary>
    private void OpenPUZ2SecondDoor()
    {
        if (PUZ2SecondDoor.IsOpen)
        {
            return;
        }
        
        PUZ2SecondDoor.OpenDoor ();
        LestraA.SetActive (false);
        LestraB.SetActive (true);
    }

    //Puzzle Extra Open Door
    private void OpenPUZ_Extra_Switch()
    {
        if (PUZ_Extra_Door.IsOpen)
        {
            return;
        }
        
        // The two extra-door handlers pass the coroutine instance rather than a name, so they do
        // not depend on a string matching the method name.
        StartCoroutine (PUZExtraCutscene ());
    }

    //Puzzle Final Extra Open Door
    private void OpenPUZ_FinalExtra_Switch()
    {
        if (PUZ_FinalExtra_Door.IsOpen)
        {
            return;
        }

        StartCoroutine (PUZFinalExtraCutscene ());
    }

    //Puzzle 5 Optional Doors
    private void OpenPUZ5OptionalDoor()
    {
        if (PUZ5OptionalDoor.IsOpen)
        {
            return;
        }
        
        // The string must stay equal to the method name exactly as declared, PUZ5OptionaCutscene.
        StartCoroutine ("PUZ5OptionaCutscene");

    }

    //Puzzle 4 Block Doors
    private void OpenPUZ4BlockDoor()
    {
        if (PUZ4BlockDoor.IsOpen)
        {
            return;
        }
        
        StartCoroutine ("PUZ4BlockDoorCutscene");
    }

    //Puzzle 4 Primary Doors
    private void OpenPUZ4PrimaryDoors()
    {
        // Element 0 of PUZ4PrimaryDoors is the group's open flag, so the array must be non-empty
        // for this check.
        if (PUZ4PrimaryDoors[0].IsOpen)
        {
            return;
        }

        for (int x = 0; x < PUZ4PrimarySwitches.Length; x++)
        {
            if (!PUZ4PrimarySwitches [x].IsActive)
            {
                return;
            }
        }
        StartCoroutine ("PUZ4PrimaryDoorCutscene");
    }

    /// <summary>
    /// Runs the same slide-out, open, slide-back sequence as the tutorial, with the PUZ1 primary
    /// camera target and timings, and starts the sound first.
    /// </summary>
    private IEnumerator PUZ1PrimaryDoorCutscene()
    {
        AudioSource.PlayDefaultWithDelay ();

        GameObject dummyTarget = PrepCutscene ();

        bool camReachedTarget = false;
        float timer = 0;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ1PrimaryCamMoveLength);
            MoveCameraToPosition (_cameraStart, PUZ1PrimaryCamTarget.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        yield return new WaitForSeconds (PUZ1PrimaryOpenDelay);

        PUZ1PrimaryDoor.OpenDoor();

        yield return new WaitForSeconds (PUZ1PrimaryOpenWait);

        camReachedTarget = false;
        timer = 0;
        _cameraStart = GlobalData.GameCamera.transform.position;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ1PrimaryCamMoveLength);
            MoveCameraToPosition (_cameraStart, GlobalData.Player.VisualCenter.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        EndCutscene (dummyTarget);
    }

    /// <summary>
    /// Opens every door in PUZ1OptionalDoors together after the delay. After the camera is back it
    /// calls RNRChasePlayerBehavior.DisableAllLOSChecks; no other cutscene here does so.
    /// </summary>
    private IEnumerator PUZ1OptionalDoorCutscene()
    {
        AudioSource.PlayDefaultWithDelay ();

        GameObject dummyTarget = PrepCutscene ();

        bool camReachedTarget = false;
        float timer = 0;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ1OptionalCamMoveLength);
            MoveCameraToPosition (_cameraStart, PUZ1OptionalCamTarget.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        yield return new WaitForSeconds (PUZ1OptionalOpenDelay);

        for (int x = 0; x < PUZ1OptionalDoors.Length; x++)
        {
            PUZ1OptionalDoors [x].OpenDoor ();
        }

        yield return new WaitForSeconds (PUZ1OptionalOpenWait);

        camReachedTarget = false;
        timer = 0;
        _cameraStart = GlobalData.GameCamera.transform.position;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ1OptionalCamMoveLength);
            MoveCameraToPosition (_cameraStart, GlobalData.Player.VisualCenter.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        EndCutscene (dummyTarget);

    // Called after EndCutscene, so it runs once the camera is following the player again.
    RNRChasePlayerBehavior.DisableAllLOSChecks ();
    }

    /// <summary>
    /// PUZ2 optional door sequence; PUZ2CamMoveLength times both slides, toward
    /// PUZ2OptionalCamTarget and back to the player.
    /// </summary>
    private IEnumerator PUZ2OptionalCutscene()
    {
        AudioSource.PlayDefaultWithDelay ();

        GameObject dummyTarget = PrepCutscene ();

        bool camReachedTarget = false;
        float timer = 0;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ2CamMoveLength);
            MoveCameraToPosition (_cameraStart, PUZ2OptionalCamTarget.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        yield return new WaitForSeconds (PUZ2DoorOpenDelay);

        PUZ2OptionalDoor.OpenDoor();

        yield return new WaitForSeconds (PUZ2DoorOpenWait);

        camReachedTarget = false;
        timer = 0;
        _cameraStart = GlobalData.GameCamera.transform.position;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ2CamMoveLength);
            MoveCameraToPosition (_cameraStart, GlobalData.Player.VisualCenter.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        EndCutscene (dummyTarget);
    }

    /// <summary>
    /// Extra-door sequence with no sound, timed by PUZExtraMoveLength, PUZExtraOpenDelay and
    /// PUZExtraOpenWait.
    /// </summary>
    private IEnumerator PUZExtraCutscene()
    {
        GameObject dummyTarget = PrepCutscene ();

        bool camReachedTarget = false;
        float timer = 0;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZExtraMoveLength);
            MoveCameraToPosition (_cameraStart, PUZ_Extra_Door_CamTarget.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        yield return new WaitForSeconds (PUZExtraOpenDelay);

        PUZ_Extra_Door.OpenDoor();

        yield return new WaitForSeconds (PUZExtraOpenWait);

        camReachedTarget = false;
        timer = 0;
        _cameraStart = GlobalData.GameCamera.transform.position;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZExtraMoveLength);
            MoveCameraToPosition (_cameraStart, GlobalData.Player.VisualCenter.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        EndCutscene (dummyTarget);
    }

    /// <summary>
    /// Final extra-door sequence, also silent, timed by the PUZFinalExtra fields and aimed at
    /// PUZ_FinalExtra_Door_CamTarget.
    /// </summary>
    private IEnumerator PUZFinalExtraCutscene()
    {
        GameObject dummyTarget = PrepCutscene ();

        bool camReachedTarget = false;
        float timer = 0;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZFinalExtraMoveLength);
            MoveCameraToPosition (_cameraStart, PUZ_FinalExtra_Door_CamTarget.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        yield return new WaitForSeconds (PUZFinalExtraOpenDelay);

        PUZ_FinalExtra_Door.OpenDoor();

        yield return new WaitForSeconds (PUZFinalExtraOpenWait);

        camReachedTarget = false;
        timer = 0;
        _cameraStart = GlobalData.GameCamera.transform.position;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZFinalExtraMoveLength);
            MoveCameraToPosition (_cameraStart, GlobalData.Player.VisualCenter.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        EndCutscene (dummyTarget);
    }

    /// <summary>
    /// PUZ5 optional door sequence with sound, timed by PUZ5OptionalCamMoveLength,
    /// PUZ5DoorOpenDelay and PUZ5DoorOpenWait.
    /// </summary>
    private IEnumerator PUZ5OptionaCutscene()
    {
        AudioSource.PlayDefaultWithDelay ();

        GameObject dummyTarget = PrepCutscene ();

        bool camReachedTarget = false;
        float timer = 0;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ5OptionalCamMoveLength);
            MoveCameraToPosition (_cameraStart, PUZ5OptionalCamTarget.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        yield return new WaitForSeconds (PUZ5DoorOpenDelay);

        PUZ5OptionalDoor.OpenDoor();

        yield return new WaitForSeconds (PUZ5DoorOpenWait);

        camReachedTarget = false;
        timer = 0;
        _cameraStart = GlobalData.GameCamera.transform.position;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ5OptionalCamMoveLength);
            MoveCameraToPosition (_cameraStart, GlobalData.Player.VisualCenter.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        EndCutscene (dummyTarget);
    }

    private IEnumerator PUZ4BlockDoorCutscene()
    {
        AudioSource.PlayDefaultWithDelay ();

        GameObject dummyTarget = PrepCutscene ();

        bool camReachedTarget = false;
        float timer = 0;
        // Both Lestra objects are hidden before the camera starts moving, whichever of them was
        // shown before.
        LestraA.SetActive (false);
        LestraB.SetActive (false);
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ4BlockDoorCamMoveLength);
            MoveCameraToPosition (_cameraStart, PUZ4BlockDoorCamTarget.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        yield return new WaitForSeconds (PUZ4BlockDoorOpenDelay);

        PUZ4BlockDoor.OpenDoor();

        yield return new WaitForSeconds (PUZ4BlockDoorOpenWait);

        camReachedTarget = false;
        timer = 0;
        _cameraStart = GlobalData.GameCamera.transform.position;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ4BlockDoorCamMoveLength);
            MoveCameraToPosition (_cameraStart, GlobalData.Player.VisualCenter.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        EndCutscene (dummyTarget);
    }

    /// <summary>
    /// Opens every door in PUZ4PrimaryDoors in one step, after the camera reaches
    /// PUZ4PrimaryCamTarget and PUZ4PrimaryOpenDelay has passed.
    /// </summary>
    private IEnumerator PUZ4PrimaryDoorCutscene()
    {
        AudioSource.PlayDefaultWithDelay ();

        GameObject dummyTarget = PrepCutscene ();

        bool camReachedTarget = false;
        float timer = 0;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ4PrimaryCamMoveLength);
            MoveCameraToPosition (_cameraStart, PUZ4PrimaryCamTarget.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        yield return new WaitForSeconds (PUZ4PrimaryOpenDelay);

        for (int x = 0; x < PUZ4PrimaryDoors.Length; x++)
        {
            PUZ4PrimaryDoors [x].OpenDoor ();
        }

        yield return new WaitForSeconds (PUZ4PrimaryOpenWait);

        camReachedTarget = false;
        timer = 0;
        _cameraStart = GlobalData.GameCamera.transform.position;
        while (!camReachedTarget) 
        {
            float ratio = Mathf.Clamp01 (timer / PUZ4PrimaryCamMoveLength);
            MoveCameraToPosition (_cameraStart, GlobalData.Player.VisualCenter.position, ratio, dummyTarget.transform);

            if (ratio >= 1)
            {
                camReachedTarget = true;
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        EndCutscene (dummyTarget);
    }

    /// <summary>
    /// Begins the cutscene, records the camera's current position as the slide start, and makes a
    /// new empty object the camera's target. The caller owns that object and must pass it to
    /// EndCutscene, which destroys it; otherwise it stays in the scene.
    /// </summary>
    private GameObject PrepCutscene()
    {
        CutsceneTrigger.BeginCutscene();
        _cameraStart = GlobalData.GameCamera.transform.position;
        GameObject dummyTarget = new GameObject ();
        GlobalData.GameCamera.SetTarget (dummyTarget.transform);
        return dummyTarget;
    }


    /// <summary>
    /// The order is: the camera returns to following the player, the cutscene ends, and only then
    /// is the empty object the camera was targeting destroyed.
    /// </summary>
    private void EndCutscene(GameObject aDummyTarget)
    {
        GlobalData.GameCamera.FollowPlayer();
        CutsceneTrigger.EndCutscene();
        Destroy (aDummyTarget);
    }

    /// <summary>
    /// Places the empty target on the straight line from start to end at the given ratio, then
    /// snaps the camera to it. For example, start (0,0,0), end (10,4,0) and ratio 0.25 give
    /// (2.5,1,0).
    /// </summary>
    private void MoveCameraToPosition(Vector3 aStartPosition, Vector3 aEndPosition, float aTimeRatio, Transform aDummyTarget)
    {
        aDummyTarget.position = aStartPosition + (aEndPosition - aStartPosition) * aTimeRatio;
        GlobalData.GameCamera.SnapToTarget(aDummyTarget);
    }
}
