using UnityEngine;

/// <summary>
/// Puts this object on a sort layer of the level: at Start it joins the layer named StartLayerName,
/// and from then on the RNRLayerManager sets its z by the height of its SortPoint.
/// </summary>
public class RNRLayerElement : MonoBehaviour
{
	public string StartLayerName = "Ground";
	/// <summary>
	/// Where the object meets the ground; the object's own transform when unset.
	/// </summary>
	public Transform SortPoint;

	private RNRLayer _layer;

	public RNRLayer Layer
	{
		get { return _layer; }
		internal set { _layer = value; }
	}

	internal float SortHeight
	{
		get { return SortPoint != null ? SortPoint.position.y : transform.position.y; }
	}

	private void Awake()
	{
		RNRLayerManager.RegisterElement(this);
	}

	private void Start()
	{
		// Elements placed by hand before Start, or by AssignLevelLayers, keep their layer.
		if (_layer == null)
		{
			RNRLayerManager.AddToManager(this, StartLayerName);
		}
	}

	/// <summary>
	/// Returns the element to its start layer, wherever it was.
	/// </summary>
	public void Reset()
	{
		RNRLayerManager.RemoveElementFromLayer(this);
		RNRLayerManager.AddToManager(this, StartLayerName);
	}

	private void OnDestroy()
	{
		RNRLayerManager.RemoveElementFromLayer(this);
		RNRLayerManager.UnregisterElement(this);
	}
}
