// Stand-in for Unity's ColorCorrectionCurves image effect (Standard Assets): keeps the channel
// curves that callers set; nothing is drawn, so there is no ramp to rebuild.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour
{
	public AnimationCurve redChannel;
	public AnimationCurve greenChannel;
	public AnimationCurve blueChannel;

	public void UpdateParameters() { }
}
