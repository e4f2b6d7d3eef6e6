using UnityEngine;

/// <summary>
/// Empty behaviour with no effect when it is attached.
/// </summary>
public class RNRTeslaLightning : MonoBehaviour 
{
    // Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
