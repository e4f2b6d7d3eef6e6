using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays an object's sound effects through its AudioSource at the saved SFX volume; the master
/// volume is applied by the listener (see RNRMusicManager).
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class RNRSoundFX : MonoBehaviour
{
	public AudioClip DefaultClip;
	public float DefaultDelay;

	private AudioSource _source;
	private List<AudioSource> _childSources = new List<AudioSource>();

	private void Awake()
	{
		_source = GetComponent<AudioSource>();
		UpdateVolume();
	}

	public void PlaySFX(AudioClip aClip)
	{
		if (aClip != null)
		{
			_source.PlayOneShot(aClip);
		}
	}

	/// <summary>
	/// Plays the clip on its own child source, which removes itself when the clip ends, so the
	/// sound is not cut by later sounds on this object.
	/// </summary>
	public void PlayChildSFX(AudioClip aClip)
	{
		if (aClip == null)
		{
			return;
		}

		_childSources.RemoveAll(aSource => aSource == null);
		GameObject child = new GameObject(aClip.name);
		child.transform.parent = transform;
		child.transform.localPosition = Vector3.zero;
		AudioSource source = child.AddComponent<AudioSource>();
		source.volume = _source.volume;
		source.clip = aClip;
		source.Play();
		_childSources.Add(source);
		Destroy(child, aClip.length);
	}

	public void PlayDefault()
	{
		PlaySFX(DefaultClip);
	}

	public void PlayDefaultWithDelay()
	{
		StartCoroutine("PlayDefaultAfterDelay");
	}

	private IEnumerator PlayDefaultAfterDelay()
	{
		yield return new WaitForSeconds(DefaultDelay);
		PlayDefault();
	}

	public void StopSounds()
	{
		StopCoroutine("PlayDefaultAfterDelay");
		_source.Stop();
		for (int i = 0; i < _childSources.Count; i++)
		{
			if (_childSources[i] != null)
			{
				_childSources[i].Stop();
			}
		}
		_childSources.Clear();
	}

	public void UpdateVolume()
	{
		_source.volume = RNRSaveDataHandler.GetSFXVolume();
		for (int i = 0; i < _childSources.Count; i++)
		{
			if (_childSources[i] != null)
			{
				_childSources[i].volume = _source.volume;
			}
		}
	}
}
