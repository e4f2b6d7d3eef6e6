/*
 * Spawns filth near a spire. While IsSpawningFilth is set and fewer than MaxFilthSpawn spawned
 * objects are alive, it waits SpawnInterval seconds, then plays a sound and a squash-stretch.
 * After SquashStretchTimeDelay it creates a filth prefab that launches along a Bezier curve from
 * SpawnOrigin to a random point in SpawnZone. Destroyed filth are dropped from the list each
 * frame, which frees a slot for a new one. IsSpawningFilth is cleared during the prelude, which
 * stops Update from starting a second prelude and also pauses the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(RNRSquashStretchAnimator))]
[RequireComponent(typeof(AudioSource))]
public class RNRSpawnSpire : MonoBehaviour
{
    public bool IsSpawningFilth;

    public GameObject FilthPrefab;

    public Transform SpawnOrigin;

    public RNRWanderZone SpawnZone;

    public float StartYTangentOffset;

    public string SquashStretchName;

    public float SquashStretchTimeDelay;

    public int MaxFilthSpawn = 1;

    public float SpawnInterval = 1;

    private float SpawnTimer = 0;

    private RNRSquashStretchAnimator SquashStretch;

    private List<GameObject> SpawnedFilth = new List<GameObject>();

    void Awake()
    {
        SquashStretch = GetComponent<RNRSquashStretchAnimator>();
    }

    void Update()
    {
        // Iterates backwards so that removals don't skip entries. Destroyed Unity objects compare
        // equal to null.
        for (int i = SpawnedFilth.Count - 1; i >= 0; i--)
        {
            GameObject filth = SpawnedFilth[i];
            if (filth == null)
            {
                SpawnedFilth.Remove(filth);
            }
        }
        if (IsSpawningFilth && SpawnedFilth.Count < MaxFilthSpawn)
        {
            if (SpawnTimer > SpawnInterval)
            {
                // The timer is not reset here but in SpawnFilth, once the prelude finishes.
                StartCoroutine("SpawnFilthPrelude");
                return;
            }
            SpawnTimer += Time.deltaTime;
        }
    }

    void SpawnFilth()
    {
        GameObject NewFilth = (GameObject)Instantiate(FilthPrefab, SpawnOrigin.position, RNRHelper.GetZRotation( Vector3.up));
        RNRBezierCurveMover Curve = NewFilth.GetComponent<RNRBezierCurveMover>();

        Vector3 Endpoint = SpawnZone.GetRandomPoint();
        // The tangent points are the start and end raised by StartYTangentOffset. The two-argument
        // Vector3 constructor sets their z to 0.
        Curve.BeginMove(SpawnOrigin.position, Endpoint, new Vector3(SpawnOrigin.position.x, SpawnOrigin.position.y + StartYTangentOffset), new Vector3(Endpoint.x, Endpoint.y + StartYTangentOffset));

        Curve.StartCoroutine("DisableRendererOnStart");

        NewFilth.GetComponent<RNRAIBehaviorHandler>().ActivateBehavior<RNRBezierLaunchBehavior>();

        SpawnedFilth.Add(NewFilth);

        RNRObjectCleaner Cleaner = NewFilth.GetComponent<RNRObjectCleaner>();
        if (Cleaner != null)
        {
            Cleaner.IsDestroyOnClean = true;
        }

        RNRPlayArea.AddSecondaryObject(NewFilth);
        // Resetting the timer here makes the next interval count from the moment of the spawn.
        SpawnTimer = 0;
    }

    IEnumerator SpawnFilthPrelude()
    {
        IsSpawningFilth = false;
        audio.Play();
        SquashStretch.PlaySquashStretch(SquashStretchName);

        yield return new WaitForSeconds(SquashStretchTimeDelay);

        SpawnFilth();
        IsSpawningFilth = true;
    }

    [RNRMessengableAttribute]
    public void BeginFilthSpawn()
    {
        IsSpawningFilth = true;
    }

    [RNRMessengableAttribute]
    public void EndFilthSpawn()
    {
        IsSpawningFilth = false;
        // This cancels any pending prelude, so no filth appears after spawning ends. SpawnTimer
        // keeps its value, so a later BeginFilthSpawn can start a prelude immediately.
        StopAllCoroutines();
    }
}
