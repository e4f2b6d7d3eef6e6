using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform target;
    
    // Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // A null target is handed straight to Transform.LookAt each frame.
        transform.LookAt(target);
	}
}
