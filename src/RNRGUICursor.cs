/*
 * Replaces the system cursor with a sprite that follows the mouse each LateUpdate. The sprite
 * fades out after FadeAfterSeconds with no mouse movement or button press, and any such input
 * resets the timer to full alpha.
 */
using UnityEngine;

public class RNRGUICursor : MonoBehaviour 
{
	public RNRSpriteFader Cursor;
	
	public Camera UICamera;
	
	public float ActiveMoveDistance = 2.0f;
	
	public float FadeAfterSeconds = 8.0f;
	
	private float _fadeTimer = 0.0f;
	
	private bool _isHideCursor = false;
	public bool HideCursor 
	{ 
		get { return _isHideCursor; } 
		set
		{
			_isHideCursor = value;
			
			Cursor.GetComponent<exSprite>().enabled = !_isHideCursor;
		}
	}
	
	void Start()
	{
		Screen.showCursor = false;
	}
	
	void LateUpdate () 
	{	
		DetermineCursorActive();
		
		Cursor.transform.position = UICamera.ScreenToWorldPoint(Input.mousePosition) + Vector3.forward;
	}
	
	private void DetermineCursorActive()
	{
		if (RNRInputHandler.MouseMoved || RNRInputHandler.IsAnyMouseButtonDown())
		{	
			_fadeTimer = 0.0f;
			
			Cursor.SetAlpha(1.0f);
			
			return;
		}
		else
		{
			if (_fadeTimer > FadeAfterSeconds)
				Cursor.FadeSpriteOut();
		}
		
		// The timer only advances on idle frames, because active frames return before reaching
		// this line.
		_fadeTimer += Time.deltaTime;
	}
}
