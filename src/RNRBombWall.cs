/*
 * Makes a wall that can be blown up once and stays blown up. BlowUpWall spawns an optional
 * particle effect and records the object's name in the active save. After WallRemoveDelay it turns
 * off the collider and activates WallArt and Ladder. Start reads the same save entry, so a wall
 * blown up earlier loads already open, and any other wall loads with WallArt and Ladder hidden.
 */
using System;
using System.Collections;
using UnityEngine;

public class RNRBombWall : MonoBehaviour
{
	public GameObject BlowUpParticle;

	public float WallRemoveDelay = 1f;

	public GameObject WallArt;

	public Vector3 ParticleOffset = Vector3.zero;

	public GameObject Ladder;

	private void Start()
	{
		if (GlobalData.Instance.ActiveSaveData.LevelProperties.Contains(base.name))
		{
			if (base.collider != null)
			{
				base.collider.enabled = false;
			}
			if (this.WallArt != null)
			{
				this.WallArt.SetActive(true);
			}
			if (this.Ladder != null)
			{
				this.Ladder.SetActive(true);
			}
		}
		else
		{
			this.WallArt.SetActive(false);
			if (this.Ladder != null)
			{
				this.Ladder.SetActive(false);
			}
		}
	}

	public void BlowUpWall()
	{
		if (this.BlowUpParticle != null)
		{
			UnityEngine.Object.Instantiate(this.BlowUpParticle, base.transform.position + this.ParticleOffset, this.BlowUpParticle.transform.rotation);
		}
		// The save key is the GameObject name, so walls sharing a name share one state. The wall
		// is recorded before the delay, so it loads open even if the coroutine never runs to the
		// end.
		GlobalData.Instance.ActiveSaveData.AddLevelProperty(base.name);
		base.StartCoroutine("DisableWall");
	}

	private IEnumerator DisableWall()
	{
		yield return new WaitForSeconds(this.WallRemoveDelay);
		if (base.collider != null)
		{
			base.collider.enabled = false;
		}
		if (this.WallArt != null)
		{
			this.WallArt.SetActive(true);
		}
		if (this.Ladder != null)
		{
			this.Ladder.SetActive(true);
		}
		yield break;
	}
}
