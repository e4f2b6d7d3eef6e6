/*
 * Drives a material's "_Multiply" and "_Screen" colours from per-channel curves, evaluated at the
 * time elapsed since the component started. Each frame it reads both colours, overwrites the
 * animated channels and writes them back. Screen alpha is never touched. With the default curves,
 * multiply stays at 1 and screen at 0.
 */
using UnityEngine;

public class RNRColorAnimator : MonoBehaviour
{
	// Note: each colour channel is animated by its own curve.
	public AnimationCurve MultiplyA = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(1.0f, 1.0f));
	public AnimationCurve MultiplyR = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(1.0f, 1.0f));
	public AnimationCurve MultiplyG = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(1.0f, 1.0f));
	public AnimationCurve MultiplyB = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(1.0f, 1.0f));
	
	public AnimationCurve ScreenR = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 0.0f));
	public AnimationCurve ScreenG = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 0.0f));
	public AnimationCurve ScreenB = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 0.0f));
	
	private Renderer _renderer = null;
	private float _timer = 0.0f;
	
	// Use this for initialization
	void Start ()
	{	
		// Renderer.material gives this renderer its own material instance, so objects sharing the
		// original material are not animated.
		_renderer = renderer;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Color multiplyColor = _renderer.material.GetColor("_Multiply");
		Color screenColor = _renderer.material.GetColor("_Screen");
		
		// The curves are evaluated before the timer advances, so the first frame samples time 0;
		// past the last key the result depends on each curve's wrap mode.
		multiplyColor.a = MultiplyA.Evaluate(_timer);
		multiplyColor.r = MultiplyR.Evaluate(_timer);
		multiplyColor.g = MultiplyG.Evaluate(_timer);
		multiplyColor.b = MultiplyB.Evaluate(_timer);
		screenColor.r = ScreenR.Evaluate(_timer);
		screenColor.g = ScreenG.Evaluate(_timer);
		screenColor.b = ScreenB.Evaluate(_timer);
		
		_renderer.material.SetColor("_Multiply", multiplyColor);
		_renderer.material.SetColor("_Screen", screenColor);
		
		_timer += Time.deltaTime;
	}
}
