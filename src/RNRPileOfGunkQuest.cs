/*
 * Watches piles registered through the static AddPileOfGunk. When one lies inside AcceptZone, it
 * raises PileOfGunkTaken, grants achievements and, after a short delay, plays the demon's eating
 * animation, particle and sound before destroying the pile. The most recently started instance
 * receives registrations. After accepting a pile the component disables itself until
 * ReEnableGunkZone is received.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RNRPileOfGunkQuest : MonoBehaviour
{
    private static RNRPileOfGunkQuest _instance = null;

    public RNRWanderZone AcceptZone;
    public GameObject DemonEatsParticle;
    public RNRSquashStretchAnimator DemonSquashStretch;
    public string SquashStretchAnimName;

    public RNRSoundFX thisSoundFX;

    private List<Transform> PilesOfGunk = new List<Transform>();

    private RNRMessenger _messenger;

    private Vector3 _spawnPosition = Vector3.zero;

    public event EventsDelegatesAndEnums.NotifyHandler PileOfGunkTaken;

    // Use this for initialization
    void Start()
    {
        // AddPileOfGunk drops piles silently while no instance has started.
        _instance = this;
        _messenger = GetComponent<RNRMessenger>();

        RNRWanderZone.Zones.Remove(AcceptZone);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (PilesOfGunk.Count == 0)
        {
            return;
        }

        // Iterates backwards so that removing destroyed piles does not skip entries. Only the
        // first pile found inside the zone is taken per pass.
        for (int i = PilesOfGunk.Count - 1; i >= 0; i--)
        {
            Transform pile = PilesOfGunk[i];
            if (pile == null)
            {
                PilesOfGunk.Remove(pile);
            }
            else
            {
                if (AcceptZone.Contains(pile.position))
                {
                    TakePileOfGunk(pile);
                    // Assumes each registered pile carries an RNRDropItem.
                    pile.GetComponent<RNRDropItem>().enabled = false;

                    // Disabling stops LateUpdate checks, while the destroy coroutine keeps running
                    // on the disabled behaviour.
                    enabled = false;

                    _spawnPosition = pile.position;
                    break;
                }
            }
        }
    }

    void TakePileOfGunk(Transform PileofGunk)
    {
        if( PileOfGunkTaken != null )
        {
            PileOfGunkTaken();
        }

        RNRAchievementHandler.GiveAchievement( EventsDelegatesAndEnums.RNRAchievement.SATE_THE_HUNGER );

        RNRAchievementHandler.CheckHoarderAchievement();

        StartCoroutine( DestroyPileOfGunk( PileofGunk ) );
    }

    public static void AddPileOfGunk(Transform aPileOfGunk)
    {
        if (_instance == null)
        {
            return;
        }

        _instance.PilesOfGunk.Add(aPileOfGunk);
    }

    [RNRMessengableAttribute]
    public void ReEnableGunkZone()
    {
        enabled = true;
    }

    private IEnumerator DestroyPileOfGunk(Transform PileofGunk)
    {
        // The pile remains in the list until destroyed, after which the null check removes it.
        yield return new WaitForSeconds( 0.4f  );

        DemonSquashStretch.PlaySquashStretch(SquashStretchAnimName, true);

        Instantiate(DemonEatsParticle, PileofGunk.position, Quaternion.identity);
        Destroy(PileofGunk.gameObject);

        thisSoundFX.PlayDefault(); 
    }
}
