/*
 * Each frame, casts a ray along the object's right axis and stretches the Beam transform between a
 * point StartOffset ahead and either the first hit on ContactLayers or the MaxLength limit.
 */
using UnityEngine;

public class RNRDetectorVisualizer : MonoBehaviour
{
    public LayerMask ContactLayers;
    public Transform Beam;

    private Transform _transform;
    public float Width = .05f;
    public float MaxLength = 5f;
    public float StartOffset = 0.1f;

    public Vector3 EulerOffset = Vector3.zero;

    private Vector3 _start = Vector3.zero;
    private Vector3 _end = Vector3.zero;
    
	private void Awake ()
    {
        _transform = transform;
    }
	
	private void Start ()
    {
	
	}
	
	private void Update ()
    {
        _start = _transform.position + _transform.right * StartOffset;
        // With no hit, the end is MaxLength from the object's position, e.g. offset 0.1 and length
        // 5 give a 4.9-long beam.
        _end = _start + _transform.right * (MaxLength-StartOffset);

        RaycastHit hit;
        if (Physics.Raycast(_transform.position, _transform.right, out hit, MaxLength, ContactLayers.value))
        {
            _end = hit.point;
        }

        float newtDistance = (_end - _start).magnitude;

        // The beam is centred at the midpoint, with X scale set to its length.
        Beam.position = (_start + _end) / 2f;
        Vector3 newtRotationEuler = _transform.eulerAngles;
        Beam.rotation = _transform.rotation * Quaternion.Euler(EulerOffset);
        Beam.localScale = new Vector3(newtDistance, Width, 1);
	}
}
