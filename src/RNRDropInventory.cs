/*
 * Spawns loot when the object's health component reports it was killed. Start hooks BeginDrop to
 * the Killed event, defaults DropOrigin to this transform, and sorts the drop table by chance.
 * BeginDrop only records the unique box and arms a timer. Update calls PerformDrop once after
 * DropDelay seconds. PerformDrop can spawn a unique item, a monster with a given chance, souls
 * split into large, medium and small pickups, and then either a key or one item from the weighted
 * table. Names and chances are parallel serialized arrays kept the same length by
 * ResizeItemDropArray.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Linq;

public class RNRDropInventory : MonoBehaviour
{
    public GameObject SoulDropPrefab;
    public GameObject ItemDropPrefab;
    public GameObject MonsterSpawn;
    public GameObject MonsterParticle;
    public bool HasKey = false;
    /// <summary>
    /// Wraps a serialized private field, presumably so it can be edited through these properties as
    /// well as in the inspector.
    /// </summary>
    public bool IsDropSouls
    {
        get
        {
            return _isDropSouls;
        }
        set
        {
            _isDropSouls = value;
        }
    }
    public int SoulDropCount = 25;
    public float MinSpawnDistance = 0.1f;
    public float MaxSpawnDistance = 0.5f;
    public bool IsDropItem
    {
        get
        {
            return _isDropItem;
        }
        // Turning drops on with an empty table adds one default entry, so the table is never empty
        // while item drops are enabled.
        set
        {
            _isDropItem = value;
            if (_isDropItem && _itemDropNames.Length == 0)
            {
                ResizeItemDropArray(1);
            }
        }
    }
    public Transform DropOrigin = null;
    public int PotentialDrops
    {
        get
        {
            return _itemDropNames.Length;
        }
    }
    public string[] ItemDropNames
    {
        get
        {
            return _itemDropNames;
        }
    }
    public float[] ItemDropPercentages
    {
        get
        {
            return _itemDropPercentages;
        }
    }

    [SerializeField]
    private bool _isDropSouls = true;
    [SerializeField]
    private bool _isDropItem = true;

    [SerializeField]
    private float[] _itemDropPercentages = new float[0];
    [SerializeField]
    private string[] _itemDropNames = new string[0];
    private float _dropTimer = 0.0f;
    private bool _isStartDrop = false;
    /// <summary>
    /// Distance along Vector3.forward from DropOrigin at which items, keys and monsters are
    /// spawned.
    /// </summary>
    public float DropOffset = 10;
    public string UniqueItemDrop = string.Empty;
    /// <summary>
    /// Compared against a uniform random value in 0..1, so 0.1 gives about a 10% chance per drop.
    /// </summary>
    public float MonsterSpawnChance = 0.1f;
    public string KeyName = string.Empty;
    public string UniqueBoxName = string.Empty;
    public float DropDelay = 0.1f;
    void Start()
    {
        RNRHealthComponent ownerHealth = GetComponent<RNRHealthComponent>();
        if (ownerHealth != null)
        {
            ownerHealth.Killed += BeginDrop;
        }
        else
        {
            Debug.LogWarning(gameObject.name + " Does not have a health component attached");
        }

        if (DropOrigin == null)
        {
            DropOrigin = transform;
        }

        _dropTimer = 0;
        // The table is sorted ascending by chance at startup, which DropItem relies on to pick
        // entries.
        if (IsDropItem)
        {
            SortByPercentage();
        }
        _isStartDrop = false;
    }

    public void BeginDrop()
    {
        _isStartDrop = true;
        if(UniqueBoxName != string.Empty)
        {
            //Save the unique box name then it won't drop it twice between saves and the player won't be able to get trapped if they die in the trap
            GlobalData.Instance.ActiveSaveData.AddUniqueBox(UniqueBoxName);            
        }
    }

    void Update()
    {
        if (_isStartDrop)
        {
            // The timer is checked before it is incremented, so the drop happens on the first
            // frame after more than DropDelay seconds have accumulated.
            if(_dropTimer > DropDelay)
            {
                PerformDrop();
                _isStartDrop = false;
            }
            _dropTimer += Time.deltaTime;
        }
    }

    public void PerformDrop()
    {
        if (HasKey)
        {
            print ("inventory drop performed on " + this.name);
        }

        if (UniqueItemDrop != string.Empty)
        {
            SpawnItem(UniqueItemDrop);
        }

        float randomValue = UnityEngine.Random.value;

        // A monster spawns only when the roll succeeds and a prefab is assigned; it is registered
        // with the play area as a secondary object.
        if (randomValue <= MonsterSpawnChance && MonsterSpawn != null)
        {
            Vector3 adjustedSpawnPos = DropOrigin.position + (Vector3.forward * DropOffset);
            GameObject tempMonster = Instantiate(MonsterSpawn, adjustedSpawnPos, Quaternion.identity) as GameObject;

            RNRPlayArea.AddSecondaryObject(tempMonster);

            if (MonsterParticle != null)
            {
				// The particle is placed 750 units back along -forward from the monster's spawn
				// point.
				Instantiate(MonsterParticle, adjustedSpawnPos - (Vector3.forward * 750.0f), Quaternion.identity);
			}
        }

        if (IsDropSouls)
        {
            DropSouls();
        }

        if (HasKey && GlobalData.Instance.ActiveSaveData.FoundKeys.Contains(KeyName) )
        {
            print("Key " + KeyName + " Not dropped on " + this.name + " because player already has it");
        }
        // An unfound key replaces the table item drop; if the key was already found, the table
        // item drops instead.
        if (HasKey && !GlobalData.Instance.ActiveSaveData.FoundKeys.Contains(KeyName))
        {
            SpawnKey(KeyName);
        }
        else if (IsDropItem)
        {
            DropItem();
        }
    }

    /// <summary>
    /// Greedy split of SoulDropCount: as many large souls as fit, then medium, and the remainder
    /// becomes the small-soul count. For example, with values of 10 and 5, 25 gives 2 large, 1
    /// medium and 0 small.
    /// </summary>
    public void GetSoulIncrements(out int aLargeSouls, out int aMediumSouls, out int aSmallSouls)
    {
        aLargeSouls = SoulDropCount / GlobalData.LargeSoulValue;

        int tempRemainingSouls = SoulDropCount - (aLargeSouls * GlobalData.LargeSoulValue);
        aMediumSouls = tempRemainingSouls / GlobalData.MidSoulValue;

        tempRemainingSouls -= aMediumSouls * GlobalData.MidSoulValue;
        aSmallSouls = tempRemainingSouls;
    }

    private void DropSouls()
    {
        int largeSouls = 0;
        int mediumSouls = 0;
        int smallSouls = 0;
        GetSoulIncrements(out largeSouls, out mediumSouls, out smallSouls);

        for (int i = 0; i < largeSouls; ++i)
        {
            SpawnSoul(GlobalData.LargeSoulValue);
        }
        for (int i = 0; i < mediumSouls; ++i)
        {
            SpawnSoul(GlobalData.MidSoulValue);
        }
        for (int i = 0; i < smallSouls; ++i)
        {
            SpawnSoul(GlobalData.SmallSoulValue);
        }
    }

    private void SpawnSoul(int aValue)
    {
        // Souls spawn 0.01 forward of DropOrigin, much closer than items, which use DropOffset.
        GameObject temp = Instantiate(SoulDropPrefab, DropOrigin.position + (Vector3.forward * 0.01f), Quaternion.identity) as GameObject;
        RNRDropSoul tempSoul = temp.GetComponent<RNRDropSoul>();

        tempSoul.SetupSoul(aValue);
        RNRPlayArea.AddSecondaryObject(tempSoul.gameObject);
    }

    private void DropKey()
    {
        SpawnItem("Key");
        HasKey = false;
    }

    /// <summary>
    /// Uses one roll for the whole table and takes the first entry, in ascending chance order,
    /// whose chance is at least the roll. With chances 0.1 and 0.5, a roll of 0.3 skips 0.1 and
    /// drops the 0.5 item; a roll above every chance drops nothing.
    /// </summary>
    private void DropItem()
    {
        float randomValue = UnityEngine.Random.value;
        for (int i = 0; i < _itemDropPercentages.Length; ++i)
        {
            string itemName = _itemDropNames[i];
            float dropChance = _itemDropPercentages[i];
            // Entries with this name are skipped.
            if (itemName == "Select an Item")
            {
                continue;
            }

            if (randomValue <= dropChance)
            {
                SpawnItem(itemName);
                return;
            }
        }
    }

    private void SpawnItem(string aItemName)
    {
        GameObject temp = Instantiate(ItemDropPrefab, DropOrigin.position + (Vector3.forward * DropOffset), Quaternion.identity) as GameObject;
        RNRDropItem tempItem = temp.GetComponent<RNRDropItem>();
        tempItem.SetItemType(aItemName);
    }

    private void SpawnKey(string aKeyName)
    {
        GameObject temp = Instantiate(ItemDropPrefab, DropOrigin.position + (Vector3.forward * DropOffset), Quaternion.identity) as GameObject;
        RNRDropItem item = temp.GetComponent<RNRDropItem>();
        item.SetItemType("Key");
        item.KeyName = aKeyName;
        print ("Key Spawned");
    }

    public string GetDropNames()
    {
        string result = string.Empty;
        for (int i = 0; i < _itemDropNames.Length; ++i)
        {
            result += _itemDropNames[i] + ", ";
        }
        return result;
    }

    public void AddItemDrop()
    {
        ResizeItemDropArray(_itemDropPercentages.Length + 1);
    }

    public void RemoveItemDrop()
    {
        ResizeItemDropArray(_itemDropPercentages.Length - 1);
    }

    /// <summary>
    /// Rebuilds both arrays together, keeping existing pairs and filling new slots with an empty
    /// name and a 0.5 chance. Lengths of zero or less are ignored, so removing from a one-entry
    /// table does nothing.
    /// </summary>
    private void ResizeItemDropArray(int aNewLength)
    {
        if (aNewLength <= 0)
        {
            return;
        }
        string[] oldDropTable = _itemDropNames;
        float[] oldDropPercentages = _itemDropPercentages;

        _itemDropNames = new string[aNewLength];
        _itemDropPercentages = new float[aNewLength];

        for (int i = 0; i < aNewLength; ++i)
        {
            if (i < oldDropTable.Length)
            {
                _itemDropNames[i] = oldDropTable[i];
                _itemDropPercentages[i] = oldDropPercentages[i];
            }
            else
            {
                _itemDropNames[i] = string.Empty;
                _itemDropPercentages[i] = 0.5f;
            }
        }
    }

    public bool ContainsDropItem(string aItemName)
    {
        for (int i = 0; i < _itemDropNames.Length; ++i)
        {
            if (_itemDropNames[i] == aItemName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sorts the chances and, using a copy of the original chances as keys, sorts the names in the
    /// same order, so each name stays paired with its chance.
    /// </summary>
    public void SortByPercentage()
    {
        float[] oldDropPercentages = (float[])_itemDropPercentages.Clone();
        Array.Sort<float>(_itemDropPercentages);
        Array.Sort<float, string>(oldDropPercentages, _itemDropNames);
    }
}
