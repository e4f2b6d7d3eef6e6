using UnityEngine;

/// <summary>
/// Menu item connections.
/// This script is intended to interface with the world map connections object
/// in case a gameplay or access issue arises.
/// </summary>
public class RNRWorldMapConnections : MonoBehaviour {

	public string UncorruptTooltipID = "ITEM_BLADE_TOOLTIP";
	public RNRMenuItem[] SelectionConnections = new RNRMenuItem[0];

	private void OnDrawGizmos() {
		for(int i = 0; i < SelectionConnections.Length; i++) {
			RNRMenuItem item = SelectionConnections[i];
			if (item != null) {
				Vector3 v = item.transform.position - transform.position;
				// Lines stop at 45% so a two-way link shows as two separate stubs, one from each
				// end.
				Gizmos.DrawLine(transform.position,transform.position + v * 0.45f);
			}
		}
	}
}
