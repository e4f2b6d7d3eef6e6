/*
 * Spawns spikes in widening notches on a timer, then destroys the spawner. Notch zero places one
 * spike at the origin. Each later notch pushes a left and a right position further apart along
 * transform.up and spawns a spike at each, jittered along transform.right. Every spike gets a
 * lifetime and a randomly chosen matching pair of rise and fall animations.
 */
using UnityEngine;

/// <summary>
/// Spawn a pyramid of spikes that act like the snake's pit
/// </summary>
public class RNRShadowSpikes : MonoBehaviour {

    public GameObject SpikePrefab;

    public float SpawnOffsetMin = 0.5f;
    public float SpawnOffsetMax = 1.0f;
    public float ForwardOffset = 0.25f;

    private float _spawnTimer;
    public float SpawnInterval = 0.5f;
    public int SpawnNotches = 3;
    private int _spikesSpawned;

    public float SpikeLifeTime = 10.0f;

    public string[] SpikeUpAnims = new string[0];
    public string[] SpikeDownAnims = new string[0];

    private Vector3 _leftSpikePosition = Vector3.zero;
    private Vector3 _rightSpikePosition = Vector3.zero;

    // Use this for initialization
    void Start () 
    {
        _spawnTimer = 0f;
        _spikesSpawned = 0;
        _leftSpikePosition = this.transform.position;
        _rightSpikePosition = this.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Due times are SpawnInterval times the notches already dropped. With 0.5 and 3 notches,
        // spikes fall just after 0, 0.5 and 1.0 seconds, and the next due tick destroys the
        // spawner.
        if (_spawnTimer > SpawnInterval * _spikesSpawned)
        {
            DropSpike();
        }

        _spawnTimer += Time.deltaTime;
	}

    private void DropSpike()
    {
        if (_spikesSpawned >= SpawnNotches)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        if (_spikesSpawned == 0)
            SpawnSpike(transform.position);
        else
        {
            _leftSpikePosition += transform.up * Random.Range(SpawnOffsetMin, SpawnOffsetMax);
            _rightSpikePosition -= transform.up * Random.Range(SpawnOffsetMin, SpawnOffsetMax);
            SpawnSpike(_leftSpikePosition + transform.right * Random.Range(-ForwardOffset, ForwardOffset));
            SpawnSpike(_rightSpikePosition + transform.right * Random.Range(-ForwardOffset, ForwardOffset));
        }

        _spikesSpawned++;
    }

    private void SpawnSpike(Vector3 aPosition)
    {
        GameObject spikeObject = (GameObject)GameObject.Instantiate(SpikePrefab, aPosition, Quaternion.identity);
        RNRHealthComponent spikeHealth = spikeObject.GetComponent<RNRHealthComponent>();
        spikeHealth.SetMaxLifetime(SpikeLifeTime);

        // One index picks both animations, so SpikeDownAnims needs at least as many entries as
        // SpikeUpAnims.
        int animIndex = Random.Range(0, SpikeUpAnims.Length);
        string spikeUpAnim = SpikeUpAnims[animIndex];
        string spikeDownAnim = SpikeDownAnims[animIndex];
        spikeHealth.Sprite.spanim.Play(spikeUpAnim);
        spikeHealth.DeathAnim = spikeDownAnim;
    }
}
