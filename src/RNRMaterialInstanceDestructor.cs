using UnityEngine;

/// <summary>
/// Once activated, the renderer draws with its own copy of its material, and that copy is destroyed
/// with this object instead of being left behind.
/// </summary>
public class RNRMaterialInstanceDestructor : MonoBehaviour
{
	private Material _instance;

	public void ActivateDestructor()
	{
		if (_instance == null && renderer != null)
		{
			// Reading material gives this renderer its own instance, no longer shared.
			_instance = renderer.material;
		}
	}

	private void OnDestroy()
	{
		if (_instance != null)
		{
			Destroy(_instance);
		}
	}
}
