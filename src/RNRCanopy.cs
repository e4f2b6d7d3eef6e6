/*
 * Fades a canopy when the player stands beneath it: each LateUpdate it measures the 2D distance
 * from the player's VisualCenter to Origin, and shows Transparent inside CoverRadius and Opaque
 * outside it.
 */
using UnityEngine;

public class RNRCanopy : MonoBehaviour
{
	public float CoverRadius = 3f;

	public Transform Origin;

	public Material Opaque;

	public Material Transparent;

	private RNRPlayer _player;

	private Renderer _renderer;

	private bool _isPlayerUnderCanopy;

	private void Start()
	{
		this._player = GlobalData.Player;
		this._renderer = base.renderer;
		if (this.Origin == null)
		{
			this.Origin = base.transform;
		}
	}

	private void LateUpdate()
	{
		if (this._player == null)
		{
			this._player = GlobalData.Player;
			// If no player existed at Start, the lookup is retried each frame and nothing else
			// happens until one is found.
			return;
		}
		// The Vector2 conversion drops z; for example, a player at (1,1) and an origin at (0,0)
		// are about 1.41 apart, inside the default radius of 3.
		this._isPlayerUnderCanopy = (Vector2.Distance(this._player.VisualCenter.position, this.Origin.position) < this.CoverRadius);
		if (this._isPlayerUnderCanopy)
		{
			// A material is only swapped from the other one of the pair, so any third material on
			// the renderer is left as it is.
			if (this._renderer.sharedMaterial == this.Opaque)
			{
				this._renderer.sharedMaterial = this.Transparent;
			}
		}
		else if (this._renderer.sharedMaterial == this.Transparent)
		{
			this._renderer.sharedMaterial = this.Opaque;
		}
	}

	private void OnDrawGizmos()
	{
		Vector3 position = (!(this.Origin != null)) ? base.transform.position : this.Origin.position;
		Gizmos.DrawWireSphere(position, this.CoverRadius);
	}
}
