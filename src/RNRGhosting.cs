using UnityEngine;

/// <summary>
/// While ghosting, leaves a copy of the sprite's current frame behind every GhostInterval seconds;
/// each copy fades out over GhostLifetime and is then destroyed.
/// </summary>
public class RNRGhosting : MonoBehaviour
{
	public exSprite Sprite;
	public float GhostInterval = 0.05f;
	public float GhostLifetime = 0.25f;
	// Copies sit this far behind the sprite on z, so the sprite itself stays in front.
	private const float GhostDepthOffset = 0.01f;

	private bool _isGhosting;
	private float _ghostTimer;

	public bool IsGhosting
	{
		get { return _isGhosting; }
	}

	/// <summary>
	/// The first copy is left on the next update.
	/// </summary>
	public void BeginGhosting()
	{
		_isGhosting = true;
		_ghostTimer = GhostInterval;
	}

	public void EndGhosting()
	{
		_isGhosting = false;
	}

	private void Update()
	{
		if (!_isGhosting || Sprite == null)
		{
			return;
		}

		_ghostTimer += Time.deltaTime;
		if (_ghostTimer >= GhostInterval)
		{
			_ghostTimer = 0.0f;
			SpawnGhost();
		}
	}

	private void SpawnGhost()
	{
		Transform source = Sprite.transform;
		GameObject ghost = new GameObject(name + " Ghost");
		ghost.transform.position = source.position + Vector3.forward * GhostDepthOffset;
		ghost.transform.rotation = source.rotation;
		ghost.transform.localScale = source.lossyScale;

		exSprite ghostSprite = ghost.AddComponent<exSprite>();
		ghostSprite.SetSprite(Sprite.atlas, Sprite.index, false);
		ghostSprite.scale = Sprite.scale;

		RNRSpriteFader fader = ghost.AddComponent<RNRSpriteFader>();
		fader.FadeLength = GhostLifetime;
		fader.FadeSpriteOut();

		Destroy(ghost, GhostLifetime);
	}
}
