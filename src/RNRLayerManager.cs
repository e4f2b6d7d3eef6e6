using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the level's sort layers. Elements join a layer by name; each LateUpdate every layer's
/// elements are ordered by the height of their sort points and given z from the layer's Depth, the
/// lowest on screen nearest the camera, LayerElementOffset apart.
/// </summary>
public class RNRLayerManager : MonoBehaviour
{
	public float LayerElementOffset = 0.1f;

	private static RNRLayerManager _instance;
	private static List<RNRLayer> _layers = new List<RNRLayer>();
	private static List<RNRLayerElement> _allElements = new List<RNRLayerElement>();

	public static RNRLayerManager Instance
	{
		get { return _instance; }
	}

	private void Awake()
	{
		_instance = this;
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	private void LateUpdate()
	{
		for (int i = 0; i < _layers.Count; i++)
		{
			SortLayer(_layers[i]);
		}
	}

	internal static void RegisterElement(RNRLayerElement aElement)
	{
		_allElements.Add(aElement);
	}

	internal static void UnregisterElement(RNRLayerElement aElement)
	{
		_allElements.Remove(aElement);
	}

	/// <summary>
	/// Takes the new level's layers and puts every element that exists now on the layer named by
	/// its StartLayerName.
	/// </summary>
	public static void AssignLevelLayers(List<RNRLayer> aLayers)
	{
		_layers = aLayers != null ? aLayers : new List<RNRLayer>();
		for (int i = 0; i < _layers.Count; i++)
		{
			_layers[i].Elements.Clear();
		}

		for (int i = 0; i < _allElements.Count; i++)
		{
			RNRLayerElement element = _allElements[i];
			element.Layer = null;
			AddToManager(element, element.StartLayerName);
		}
	}

	private static RNRLayer GetLayer(string aLayerName)
	{
		for (int i = 0; i < _layers.Count; i++)
		{
			if (_layers[i].Name == aLayerName)
			{
				return _layers[i];
			}
		}
		return null;
	}

	/// <summary>
	/// An unknown name leaves the element on no layer.
	/// </summary>
	public static void AddToManager(RNRLayerElement aElement, string aLayerName)
	{
		AddToManager(aElement, GetLayer(aLayerName));
	}

	/// <summary>
	/// Does not take the element off its current layer; callers remove it first.
	/// </summary>
	public static void AddToManager(RNRLayerElement aElement, RNRLayer aLayer)
	{
		if (aElement == null || aLayer == null)
		{
			return;
		}

		if (!aLayer.Elements.Contains(aElement))
		{
			aLayer.Elements.Add(aElement);
		}
		aElement.Layer = aLayer;
		SortLayer(aLayer);
	}

	/// <summary>
	/// The element keeps its current z until it is added to a layer again.
	/// </summary>
	public static void RemoveElementFromLayer(RNRLayerElement aElement)
	{
		if (aElement == null || aElement.Layer == null)
		{
			return;
		}

		aElement.Layer.Elements.Remove(aElement);
		aElement.Layer = null;
	}

	private static void SortLayer(RNRLayer aLayer)
	{
		List<RNRLayerElement> elements = aLayer.Elements;
		elements.RemoveAll(aElement => aElement == null);

		// Insertion sort, highest first: stable, so equal heights keep their order between frames.
		for (int i = 1; i < elements.Count; i++)
		{
			RNRLayerElement element = elements[i];
			float height = element.SortHeight;
			int j = i - 1;
			while (j >= 0 && elements[j].SortHeight < height)
			{
				elements[j + 1] = elements[j];
				j--;
			}
			elements[j + 1] = element;
		}

		float offset = _instance != null ? _instance.LayerElementOffset : 0.0f;
		for (int i = 0; i < elements.Count; i++)
		{
			Vector3 position = elements[i].transform.position;
			position.z = aLayer.Depth - i * offset;
			elements[i].transform.position = position;
		}
	}
}
