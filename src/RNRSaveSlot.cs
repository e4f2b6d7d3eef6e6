/*
 * Fills one save-slot menu entry either as a new-game option or from a loaded RNRGameSave, and can
 * flag it as a failed load. SetupLoadSaveOption fills the title, play time, soul count, difficulty
 * and world map, then places the shrine marker on the current zone; a null save falls back to
 * SetupNewSaveOption. Child renderers cached in Awake are tinted for copy mode and later reset.
 */
using System;
using UnityEngine;

public class RNRSaveSlot : MonoBehaviour {

	public string DifficultyTitleID = "MENU_DIFFICULTY";
	public string DifficultyNormalID = "MENU_NORMAL";
	public string DifficultyHardID = "MENU_HARD";

	public Color CopyMultiply = Color.gray;
	public Color CopyScreen = Color.gray;


	public exSpriteFont Title;
	public exSpriteFont PlayTime;
	public exSpriteFont Souls;
	public exSpriteFont DifficultyLabel;
	public exSprite SoulsIcon;
	public float IconBuffer = 5.0f;

	public exSprite ShrineMarker;
	public string NewGameTextID = string.Empty;
	public string PlayTimeTextID = string.Empty;

	public Transform[] MarkerPositions = new Transform[0];
	public RNRWorldMap WorldMap;

	private RNRGameSave _saveData;

	private bool _isNewGameOption;
	public bool IsNewGameOption { get { return _isNewGameOption; } }

	public string SlotTextID = "MENU_SLOT";
	public string LoadFailID = "LOAD_FAIL";
	private bool _isLoadFailed;
	public bool IsLoadFailed { get { return _isLoadFailed; } }

	private RNRMenuItem _menuItem;
	public RNRMenuItem MenuItem { get { return _menuItem; } }

	private Renderer[] _childRenderers;

	public float TitleMaxWidth = 600.0f;

	/// <summary>
	/// Renderers are cached once, so children added later are not touched by the copy-colour
	/// methods.
	/// </summary>
	void Awake() {
		_menuItem = GetComponent<RNRMenuItem>();
		_childRenderers = GetComponentsInChildren<Renderer>();
	}

	public RNRGameSave SaveData {
		get {
			return _saveData;
		}
	}

	public void SetupNewSaveOption() {
		
		SetTitleText(NewGameTextID);
		
		PlayTime.text = string.Empty;
		PlayTime.Commit();

		SoulsIcon.enabled = false;
		ShrineMarker.enabled = false;
		Souls.text = string.Empty;
		Souls.Commit();
		DifficultyLabel.text = string.Empty;
		DifficultyLabel.Commit();
		// Hides all corruption and the tower so a new-game slot shows an untouched map.
		WorldMap.DeactivateCorruptSections();
		_isNewGameOption = true;
		_isLoadFailed = false;
	}

	public void SetupLoadSaveOption(RNRGameSave aSaveData) {

		if (aSaveData == null) {
			SetupNewSaveOption();
			return;
		}

		_saveData = aSaveData;

		SetTitleText(GlobalData.GetLocationNameID(_saveData.CurrentZoneName, aSaveData));

		// Dropping the text after the last '.' strips fractional seconds: 3725.5 s gives
		// "01:02:05.5000000", shown as "01:02:05"; whole seconds have no '.' and show as they are.
		TimeSpan span = TimeSpan.FromSeconds(_saveData.TimePlayed);
		string[] split = span.ToString().Split('.');
		string formated = (split.Length == 1) ? split[0] : string.Empty;
		for(int i=0; i < split.Length-1; i++)
			formated += split[i];

		PlayTime.text = GlobalData.GetLocalizedString(PlayTimeTextID) + " " + formated;
		PlayTime.Commit();

		Souls.text = UnityHelper.GetNumberFormattedString(_saveData.SoulCount);
		Souls.Commit();
		
		// Sums the per-character widths of the committed text, then places the icon that far plus
		// IconBuffer to the left of the label: three 20-unit digits with a buffer of 5 put it 65
		// units left.
		float width = 0.0f;
		char[] soulCount = Souls.text.ToCharArray();
		for(int i=0; i < Souls.text.Length; i++) {
			width += Souls.GetCharRect(i).width;
		}
		SoulsIcon.transform.position = Souls.transform.position - Vector3.right * (width + IconBuffer);
		SoulsIcon.enabled = true;

		string difficulty = (aSaveData.IsHardMode) ? DifficultyHardID : DifficultyNormalID;
		DifficultyLabel.text = GlobalData.GetLocalizedString(DifficultyTitleID) + ": " + GlobalData.GetLocalizedString(difficulty);
		DifficultyLabel.Commit();
		// The marker is hidden first and shown again only if the current zone matches a corrupt
		// section name.
		ShrineMarker.enabled = false;
		WorldMap.Initialize(_saveData);
		for(int i = 0; i < WorldMap.CorruptSectionNames.Length; i++) {
			string section = WorldMap.CorruptSectionNames[i];
			if (_saveData.CurrentZoneName == section) {
				ShrineMarker.enabled = true;
				// MarkerPositions is indexed in step with CorruptSectionNames, so it needs at
				// least as many entries; the marker sits 5 units back along z from its anchor.
				ShrineMarker.transform.position = MarkerPositions[i].position - Vector3.forward * 5.0f;
			}
		}
		_isNewGameOption = false;
	}

	/// <summary>
	/// Marks the slot as neither a new game nor loadable; SaveData and the other labels keep
	/// whatever they already held.
	/// </summary>
	public void SetLoadFailed() {
		_isLoadFailed = true;
		_isNewGameOption = false;
		SetTitleText(LoadFailID);
	}

	/// <summary>
	/// Reading Renderer.material gives each renderer its own material instance, so the tint affects
	/// only this slot's children.
	/// </summary>
	public void ApplyCopyColors() {
		for (int i = 0; i < _childRenderers.Length; i++) {
			Renderer childRenderer = _childRenderers[i];
			if (childRenderer != null) {
				childRenderer.material.SetColor("_Multiply", CopyMultiply);
				childRenderer.material.SetColor("_Screen", CopyScreen);
				RNRHelper.AddMaterialDestructor(childRenderer.gameObject);
			}
		}		
	}

	/// <summary>
	/// White multiply and black screen are the same neutral defaults RNRCharacterInfo uses.
	/// </summary>
	public void RemoveCopyColors() {
		for(int i = 0; i < _childRenderers.Length; i++) {
			Renderer childRenderer = _childRenderers[i];
			if (childRenderer != null) {
				childRenderer.material.SetColor("_Multiply", Color.white);
				childRenderer.material.SetColor("_Screen", Color.black);
			}
		}
	}

	private void SetTitleText(string aTextID) {
		// Scale is reset first so each call measures the text at full size, and a long title does
		// not shrink further on every call.
		Title.transform.localScale = Vector3.one;
		string titleText = GlobalData.GetLocalizedString(aTextID);
		Title.text = titleText;
		Title.Commit();

		float width = 0.0f;

		for(int i=0; i < Title.text.Length; i++) {
			width += Title.GetCharRect(i).width;
		}
		// Scales uniformly to fit: a 750-unit title with a TitleMaxWidth of 600 gets a scale of
		// 0.8.
		if (width > TitleMaxWidth) {
			Title.transform.localScale *= TitleMaxWidth / width;
		}
	}

	/// <summary>
	/// Draws the title's width limit in the editor as a 50-unit-tall box that starts at the title
	/// and extends right.
	/// </summary>
	void OnDrawGizmos() {
		if (Title == null) {
			return;
		}

		Gizmos.DrawWireCube(Title.transform.position + Vector3.right * (TitleMaxWidth / 2), new Vector3(TitleMaxWidth,50.0f,1.0f));
	}

}
