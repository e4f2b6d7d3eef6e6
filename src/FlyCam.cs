/*
 * Flies this object along the shared WaypointCam.waypoints array. Each frame it turns toward the
 * current waypoint and moves forward along its own facing. Once within magnitudeMax of that point
 * it moves on to the next, wrapping to the first.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {

	/// <summary>
	/// Index into WaypointCam.waypoints of the point being approached.
	/// </summary>
	private int currentWaypoint = 0;
	public float rotateSpeed = 1.0f;					//возможно менять скорость камеры
	public float moveSpeed = 10f;						//скорость камеры
	public float magnitudeMax = 10f;

	void Update() {
		// Does nothing while the waypoint array is empty.
		if(WaypointCam.waypoints.Length > 0) {
			Vector3 relativePos = transform.InverseTransformPoint(new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z));
			Vector3 wp = new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z);
			Quaternion toRotate = Quaternion.LookRotation(wp - transform.position);
			// The Slerp fraction eases the turn instead of snapping it; at 60 fps and rotateSpeed
			// 1 each frame covers about a sixtieth of the remaining angle.
			transform.rotation = Quaternion.Slerp(transform.rotation, toRotate, Time.deltaTime * rotateSpeed);
			Vector3 forw = transform.TransformDirection(Vector3.forward);
			// Moving along the current facing makes the path curve toward each waypoint.
			transform.position += forw * moveSpeed * Time.deltaTime;
			if(relativePos.magnitude < magnitudeMax) {			//сравнение пройденного пути (он должен быть меньше заданного)
				currentWaypoint++;								//следующий путь
				// Passing the last waypoint starts the loop again at index 0.
				if(currentWaypoint >= WaypointCam.waypoints.Length) {
					currentWaypoint = 0;
				}
			}
		}
	}
}
