/*
 * Shows a save's corrupted map sections and tower, or hides them all.
 */
using UnityEngine;

public class RNRWorldMap : MonoBehaviour {

	public GameObject Tower;
	public string[] CorruptSectionNames = new string[0];
	public GameObject[] CorruptSections = new GameObject[0];
	public string TowerProperty = string.Empty;

	public void Initialize(RNRGameSave aSaveData) {
		// CorruptSections and CorruptSectionNames pair by index, so there must be at least as many
		// names as sections.
		for(int i = 0; i < CorruptSections.Length; i++) {
			GameObject section = CorruptSections[i];
			string corruptSectionName = CorruptSectionNames[i];
			section.SetActive(aSaveData.CorruptZones.Contains(corruptSectionName));
		}

		Tower.SetActive(aSaveData.LevelProperties.Contains(TowerProperty));
	}

	public void DeactivateCorruptSections() {
		for(int i = 0; i < CorruptSections.Length; i++) {
			CorruptSections[i].SetActive(false);
		}
		Tower.SetActive(false);
	}
}
