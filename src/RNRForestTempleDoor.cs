/*
 * Plays open and close animations with a dust burst, and tracks whether the door is open. A key
 * door touched by a player holding a key takes one key and opens once KeyOpenDelay has elapsed. A
 * door opens in Start if it is flagged IsBeginOpen or if its object name is in the save data's
 * open key doors list. The name is added to that list when the key is spent, before the door has
 * actually opened.
 */
using UnityEngine;
using System.Collections;

public class RNRForestTempleDoor : MonoBehaviour
{
    public Animation DoorAnimation;
    public ParticleSystem DustParticle;
    public Collider DoorCollider;

    public bool IsKeyDoor;

    public bool IsBeginOpen;

    public string OpenAnim = "DUN_FORTEM_Door_Open";
    public string CloseAnim = "DUN_FORTEM_Door_Close";

    public float KeyOpenDelay = 1.0f;

    private float _keyOpenTimer;

    private float _openLength;
    
    private bool _isOpen;

    private bool _isKeyLockOpening;
    
    public bool IsOpen
    {
        get
        {
            return _isOpen;
        }
    }

    void Start()
    {
        // Caches the open clip's length, read by DisableColliderAfterSeconds.
        _openLength = DoorAnimation[OpenAnim].length;
        if (IsBeginOpen || GlobalData.Instance.ActiveSaveData.OpenKeyDoors.Contains(name))
        {
            OpenDoor();
        }
    }

    [RNRMessengableAttribute]
    public void OpenDoor()
    {
        DoorAnimation.Play(OpenAnim);
        DustParticle.Play();
        _isOpen = true;
    }

    [RNRMessengableAttribute]
    public void CloseDoor()
    {
        DoorAnimation.Play(CloseAnim);
        DustParticle.Play();
        _isOpen = false;
    }

    IEnumerator DisableColliderAfterSeconds()
    {
        yield return new WaitForSeconds(_openLength);
        DoorCollider.enabled = false;
    }

    void Update()
    {
        if (!IsOpen && _isKeyLockOpening)
        {
            // The check uses a strict comparison, so the door opens on the first frame after the
            // timer exceeds KeyOpenDelay. OpenDoor sets _isOpen, which stops this block from
            // running.
            if (_keyOpenTimer > KeyOpenDelay)
            {
                OpenDoor();
            }
            _keyOpenTimer += Time.deltaTime;
        }
    }

    void OnCollisionEnter(Collision aCollision)
    {
        // _isKeyLockOpening blocks repeat contacts during the delay, so only one key is spent.
        if (IsKeyDoor && !IsOpen && !_isKeyLockOpening)
        {
            if (aCollision.gameObject.tag == "Player")
            {
                if (GlobalData.Player.Inventory.KeyCount > 0)
                {
                    _isKeyLockOpening = true;
                    _keyOpenTimer = 0;
                    GlobalData.Player.Inventory.UseKey(1);
                    GlobalData.Instance.ActiveSaveData.AddOpenKeyDoor(name);
                }
            }
        }
    }
}
