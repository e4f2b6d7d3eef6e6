using UnityEngine;

public class RNR_CameraSortModePer : MonoBehaviour {

	// Use this for initialization
	void Awake ()
	{
		// Sets this camera to sort transparent objects by perspective once, on Awake.
		camera.transparencySortMode = TransparencySortMode.Perspective;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
