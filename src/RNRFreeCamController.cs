using UnityEngine;

public class RNRFreeCamController : MonoBehaviour
{
	// Update is called once per frame
	void Update()
	{
		// Moves by the raw per-frame input vector, so speed is tied to frame rate and nothing else
		// constrains the camera.
		transform.position += RNRInputHandler.GetMovement();
	}
}
