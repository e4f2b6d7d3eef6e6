/*
 * Spawns copies of an enemy from a prefab, lines them up with the original in a shuffled row, and
 * tracks them so they can be counted or killed. SpawnClones clears any living clones, creates
 * SpawnCount new ones through SpawnClone, places the whole row, and turns off collisions between
 * every pair of row members. Start sizes the clone array, so spawning depends on Start having run.
 */
using UnityEngine;
using System;

/// <summary>
/// This script handles the status of the clones, and allows
/// you to spawn them in
/// </summary>
public class RNRCloneHandler : MonoBehaviour
{
    public RNRAIBehaviorHandler Original;
    public GameObject ClonePrefab;
    public GameObject SpawnParticle = null;
    public exSprite CopySprite;

    public bool IsSpawnAtStart = false;
    public int SpawnCount = 2;
    public float SpawnOffset = 1.0f;

    #region Public Properties

    public RNRActor[] Clones { get { return _clones; } }
    /// <summary>
    /// Start replaces this with an array of SpawnCount slots; ClearClones sets each slot back to
    /// null.
    /// </summary>
    private RNRActor[] _clones = new RNRActor[0];

    public int CloneCount
    {
        get
        {
            return Clones.Length;
        }
    }

    /// <summary>
    /// Counts clones that still exist and have hit points left.
    /// </summary>
    public int ActiveClones
    {
        get
        {
            int count = 0;

            for (int i = 0; i < _clones.Length; ++i)
            {
                RNRActor clone = _clones[i];

                if (clone != null && clone.HitPoints > 0)
                {
                    ++count;
                }
            }

            return count;
        }
    }

    #endregion

    // Use this for initialization
    void Start()
    {
        _clones = new RNRActor[SpawnCount];
        //Initialize all the clones and what not
        if (IsSpawnAtStart)
        {
            SpawnClones();
        }
    }

    #region Public Methods

    public void SpawnClones()
    {
        ClearClones();

        // The row starts left of the original by half its width, truncated to whole units. With
        // SpawnOffset 1 and SpawnCount 3, (int)(1.5 + 0.5) = 2, so the four members sit at -2, -1,
        // 0 and +1.
        Vector3 startPoint = Original.transform.position - Original.transform.right * (int)(SpawnOffset * (SpawnCount / 2.0f) + 0.5f);
        Vector3 toAdd = Original.transform.right * SpawnOffset;

        System.Collections.Generic.List<GameObject> spawnList = new System.Collections.Generic.List<GameObject>();

        // The original joins the row, so the shuffle can put it in any slot.
        spawnList.Add(Original.gameObject);

        for (int i = 0; i < SpawnCount; ++i)
        {
            SpawnClone(spawnList, i);
        }

        // The list is shuffled, so the order of the row is random.
        spawnList = UnityHelper.ShuffleList(spawnList);

        for (int i = 0; i < spawnList.Count; ++i)
        {
            // Each later slot is also raised by 0.1; the third member, for example, is 0.2 higher.
            Vector3 pos = (startPoint + toAdd * i) + Vector3.up * 0.1f * i;

            spawnList[i].transform.position = pos;

            if (SpawnParticle != null)
            {
                Instantiate(SpawnParticle, pos, Quaternion.identity);
            }
        }

        spawnList.Add(Original.gameObject);

        // Every pair of distinct members ignores collisions with each other, so row members don't
        // collide among themselves.
        for (int i = 0; i < spawnList.Count; ++i)
        {
            GameObject g1 = spawnList[i];
            for (int j = 0; j < spawnList.Count; ++j)
            {
                GameObject g2 = spawnList[j];

                if (g1 != g2)
                {
                    Physics.IgnoreCollision(g1.collider, g2.collider);
                }
            }
        }//Collision Check
    }

    public void ClearClones()
    {
        for (int i = 0; i < _clones.Length; ++i)
        {
            RNRActor clone = _clones[i];

            // Only living clones are sent KillObject, but every slot is cleared either way.
            if (clone != null && clone.HitPoints > 0)
            {
                clone.SendMessage("KillObject");
            }

            _clones[i] = null;
        }
    }

    #endregion

    #region Private Methods

    private void SpawnClone(System.Collections.Generic.List<GameObject> tempList, int aIndex)
    {
        GameObject clone = (GameObject)Instantiate(ClonePrefab,
                                                   Original.transform.position,
                                                   Original.transform.rotation);

        clone.name = Original.name + " Clone " + aIndex;

        clone.SendMessage("CopyValuesFromOriginal", Original.gameObject, SendMessageOptions.DontRequireReceiver);
        tempList.Add(clone);

        // The clone prefab must carry an RNRHealthComponent; its sprite is switched to
        // CopySprite's atlas and index.
        clone.GetComponent<RNRHealthComponent>().Sprite.SetSprite(CopySprite.atlas, CopySprite.index, false);

        _clones[aIndex] = clone.GetComponent<RNRActor>();
    }

    #endregion

}
