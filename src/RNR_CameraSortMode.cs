using UnityEngine;

public class RNR_CameraSortMode : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Sets this camera to sort transparent objects orthographically once, on Awake.
        camera.transparencySortMode = TransparencySortMode.Orthographic;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
