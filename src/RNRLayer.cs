using System.Collections.Generic;

/// <summary>
/// One of a level's sort layers (RNRLevelData.Layers), found by Name. Its elements are sorted by
/// height: the highest sits at Depth and each lower one a LayerElementOffset nearer the camera.
/// </summary>
[System.Serializable]
public class RNRLayer
{
	public string Name = string.Empty;
	public float Depth;

	private List<RNRLayerElement> _elements = new List<RNRLayerElement>();

	public List<RNRLayerElement> Elements
	{
		get { return _elements; }
	}
}
