using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour
{
	public Vector3 speed = new Vector3(0, 40, 0);

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Speed is in degrees per second per axis, scaled by frame time so the rate holds at any
		// frame rate.
		transform.Rotate(speed * Time.deltaTime);
	}
}
