using UnityEngine;

public class WaypointCam : MonoBehaviour {
	
	/// <summary>
	/// Static, so every instance shares one array and the last one to fill it wins.
	/// </summary>
	public static Transform[] waypoints;		//создание объекта массива для трасформы 
	public Color WaypointsColor = new Color(1F,0,0,1);		//изменение цвета на нужного (красный)
	public bool draw = true;					//отображение видимости кадра

	void Awake() {
		// The result includes this object's own Transform, so it becomes a waypoint too.
		waypoints = gameObject.GetComponentsInChildren<Transform>();
	}

	void OnDrawGizmos() {
		if(draw) {
			// Refilled on every editor draw so moved or added children show at once.
			waypoints = gameObject.GetComponentsInChildren<Transform>();		//возможность получения компонентов с таким же родительским объектом

			foreach(Transform t in waypoints) {
				Gizmos.color = WaypointsColor;			//изменение цвета на нужную
				Gizmos.DrawSphere(t.position,1.0f);				//точка в пространстве (сфера)
				Gizmos.color = WaypointsColor;			//изменение цвета на нужную
				Gizmos.DrawWireSphere(t.position,6);			//обводка сферы
			}
		}
	}

}
