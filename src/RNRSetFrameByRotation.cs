/*
 * Shows one of Frames chosen by the angle of RotationTarget's right vector, keeping the sprite
 * itself unrotated. Each LateUpdate re-reads the angle. When the angle changes,
 * UpdateRotationFrame maps it to a frame index and swaps the sprite only if that index differs.
 */
using UnityEngine;

public class RNRSetFrameByRotation : MonoBehaviour
{
	public string[] Frames = new string[0];
	public Transform RotationTarget = null;
	public exSprite Sprite = null;
	
	private float _previousRotation = 0.0f;
	private float _currentRotation = 0.0f;
	
	private float _frameIncrement = 0.0f;
	private int _currentFrame = 0;
	
	private void Start()
	{
		// Degrees per frame, for example 45 with 8 frames; an empty array gives infinity here and
		// a modulo-by-zero error later.
		_frameIncrement = 360.0f/Frames.Length;
		GetRotation();
		Sprite.transform.rotation = Quaternion.identity;
	}
	
	private void LateUpdate()
	{
		GetRotation();
		Sprite.transform.rotation = Quaternion.identity;
	}
	
	private void GetRotation()
	{
		_previousRotation = _currentRotation;
		_currentRotation = UnityHelper.Vector2ToAngle(RotationTarget.right);
		if(_previousRotation != _currentRotation)
		{
			UpdateRotationFrame(false);
		}
	}
	
	public void UpdateRotationFrame(bool aIsForceChange)
	{
		// Get the current frame index.
		int newFrame = (int)(_currentRotation/_frameIncrement);
		// The index is one ahead of the sector: with 8 frames, angle 100 gives 100/45 = 2, then
		// frame 3.
		newFrame = (newFrame + 1)%Frames.Length;
		if(newFrame != _currentFrame || aIsForceChange == true)
		{
			_currentFrame = newFrame;
			Sprite.SetSprite(Sprite.atlas, Sprite.atlas.GetIndexByName(Frames[_currentFrame]), false);
			Sprite.Commit();
		}
	}
	
	public void SetFrames(string[] aFrames)
	{
		Frames = aFrames;
		_frameIncrement = 360.0f/Frames.Length;
		GetRotation();
		// Forced so the new frame array is shown even if the index is unchanged.
		UpdateRotationFrame(true);
	}
}
