/*
 * Runs a wave along the Spikes array. Each spike in turn is shown and raised; after
 * SpikeRaiseDelay it damages whatever lies within SpikeDamageRadius, then lowers. The spikes
 * ActiveSpikes places ahead and behind are hidden as the wave advances. After the last spike, a
 * second coroutine hides any still showing, one per delay.
 */
using UnityEngine;
using System.Collections;

public class RNRSpikeWave : MonoBehaviour {

    public RNRContactDamage SpikeDamage;
    public LayerMask DamageLayers;
    public RNRSpikeObject[] Spikes = new RNRSpikeObject[0];
    public float SpikeRaiseDelay = 1.0f;
    public float SpikeDamageRadius = 0.5f;
	public int ActiveSpikes = 6;

    void Start()
    {
        for (int i = 0; i < Spikes.Length; i++)
        {
            RNRSpikeObject spikeObject = Spikes[i];
            spikeObject.gameObject.SetActive(false);
        }
    }

    [RNRMessengable]
    public void FireSpikeWave()
    {
        for (int i = 0; i < Spikes.Length; i++)
            Spikes[i].gameObject.SetActive(false);

        // Restarting clears any wave or cleanup still running so a new wave does not overlap an
        // old one.
        StopAllCoroutines();
        StartCoroutine("LaunchSpikeWave");
    }

    private IEnumerator LaunchSpikeWave()
    {
        for (int i = 0; i < Spikes.Length; i++)
        {
            RNRSpikeObject spikeObject = Spikes[i];
            spikeObject.gameObject.SetActive(true);
            spikeObject.transform.rotation = Quaternion.identity;

            spikeObject.RaiseSpike();
            yield return new WaitForSeconds(SpikeRaiseDelay);

			int previousIndex = (i + ActiveSpikes) % Spikes.Length;
			Spikes[previousIndex].gameObject.SetActive(false);
			// C# % keeps the dividend's sign, so with 10 spikes and ActiveSpikes 6, i = 2 gives
			// -4, which is wrapped to 6. The index ahead wraps through % alone: 2 + 6 = 8.
			previousIndex = (i - ActiveSpikes) % Spikes.Length;
			if (previousIndex < 0)
				previousIndex += Spikes.Length;
			Spikes[previousIndex].gameObject.SetActive(false);

            Collider[] contacts = Physics.OverlapSphere(spikeObject.transform.position, SpikeDamageRadius, DamageLayers.value);
            for (int j = 0; j < contacts.Length; j++)
            {
                SpikeDamage.DamageObject(contacts[j].gameObject);
            }

            spikeObject.LowerSpike();

            if (i == Spikes.Length - 1)
            {
                StartCoroutine("LowerRemainingSpikes");
            }
        }
    }

    private IEnumerator LowerRemainingSpikes()
    {
        for (int i = 0; i < Spikes.Length; i++)
        {
            RNRSpikeObject spikeObject = Spikes[i];
            if (spikeObject.gameObject.activeSelf)
            {
                spikeObject.gameObject.SetActive(false);
                yield return new WaitForSeconds(SpikeRaiseDelay);
            }
        }
    }
}
