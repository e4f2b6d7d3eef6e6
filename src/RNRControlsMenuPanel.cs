/*
 * Builds a scrollable list of input bindings for the controls menu and keeps it in step with a
 * slider, menu navigation and the mouse wheel. Start creates one entry per cInput action, skipping
 * mouse-wheel actions. It chains the entries' up and down links to each other and to the four
 * preset items, then sizes the slider by the entry count. The slider's ValueChanged event drives
 * UpdateScrollView, which moves ScrollParent and shows only the entries inside the visible window;
 * menu up/down and wheel input only nudge the slider. Selecting an entry moves EntryHighlight onto
 * it, and selecting a preset hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RNRControlsMenuPanel : RNRMenuPanel {

	public Camera UICamera;
	public exSpriteFont ControlsLabel;
	public Transform ScrollParent;
	public GameObject ControlEntryPrefab;
	public RNRUISlider ScrollViewSlider;
	public GameObject EntryHighlight;
	/// <summary>
	/// Vertical world-space spacing between consecutive entries, and also the distance the list
	/// moves per slider step.
	/// </summary>
	public float EntryOffset = 55.0f;
	public int MaxVisibleEntries = 6;
	/// <summary>
	/// Mouse-wheel area: x and y are subtracted from the panel's position to get the top-left
	/// corner, width extends right and height extends down.
	/// </summary>
	public Rect MouseWheelRect = new Rect();
	/// <summary>
	/// World-space form of MouseWheelRect, computed once in Start, so moving the panel afterwards
	/// does not move it.
	/// </summary>
	private Rect _mouseActionRect = new Rect();

	private List<RNRControlEntry> _controlEntries = new List<RNRControlEntry>();
	private Vector3 _scrollStartPos = Vector3.zero;

	/// <summary>
	/// Highest ScrollParent position, reached when the last entry fills the bottom visible slot:
	/// with 10 entries, 6 visible and an offset of 55, it is 220 units above the start.
	/// </summary>
	public Vector3 MaxScrollPosition {
		get { 
			return _scrollStartPos + Vector3.up * ((_controlEntries.Count - MaxVisibleEntries) * EntryOffset);
		}
	}

	public Vector3 MinScrollPosition {
		get { 
			return _scrollStartPos;
		}
	}

	public Rect MouseActionRect {
		get { return _mouseActionRect; }
	}

	protected override void Start () {

		base.Start();
		
		EntryHighlight.SetActive(false);

		UICamera = GlobalData.UIManager.Camera;

		// OnDrawGizmos uses the same formula, so the editor outline matches this rect.
		_mouseActionRect = new Rect(transform.position.x-MouseWheelRect.x, transform.position.y-MouseWheelRect.y, MouseWheelRect.width, MouseWheelRect.height);

		// Every scroll position is measured from here, so it must be captured before any
		// scrolling.
		_scrollStartPos = ScrollParent.position;

		ControlsLabel.text = GlobalData.GetLocalizedString("MENU_CONTROLS");
		ControlsLabel.Commit();

		int index = 0;
		RNRControlEntry lastEntry = null;

		// index counts only the entries shown, so it falls behind i once a mouse-wheel action is
		// skipped; names, positions and the slider range all use index.
		for(int i=0; i < cInput.length; i++) {
			string function = cInput.GetText(i);
			string primaryString = cInput.GetText(i, 1);
			string secondaryString = cInput.GetText(i, 2);

			// Vectrosity only supports up to 2D mouse wheel functions... Don't show it
			if (function.Contains("Mouse Wheel"))
				continue;

			// Each entry sits EntryOffset below the previous one, starting at ScrollParent's
			// position.
			Vector3 position = ScrollParent.position + Vector3.down * (index * EntryOffset);
			GameObject go = (GameObject)Instantiate(ControlEntryPrefab, position, Quaternion.identity);
			go.transform.parent = ScrollParent;
			go.name = "Control Entry " + index;

			RNRControlEntry entry = go.GetComponent<RNRControlEntry>();
			entry.PrimaryItem.Selected += PlaceEntryHighlight;
			entry.SecondaryItem.Selected += PlaceEntryHighlight;

			entry.SetupEntry(function, primaryString, secondaryString, this);

			// The first entry links upward to the preset row instead of to a previous entry.
			if (index == 0) {

				// Set Preset Options down
				RNRMenuItem presetXBox = GetMenuItem("Presets");
				entry.PrimaryItem.SelectUpItem = presetXBox;
				entry.SecondaryItem.SelectUpItem = presetXBox;
				presetXBox.SelectDownItem = entry.PrimaryItem;
				// Moving onto any preset item hides the entry highlight, since PlaceEntryHighlight
				// only tracks entries.
				presetXBox.Selected += DisableEntryHighlight;

				// Set Preset MouseKey down
				RNRMenuItem presetMouseKey = GetMenuItem("Preset MouseKey");
				presetMouseKey.SelectDownItem = entry.PrimaryItem;
				presetMouseKey.Selected += DisableEntryHighlight;

				// Set Preset X360 down
				RNRMenuItem presetXbox360 = GetMenuItem("Preset X360");
				presetXbox360.SelectDownItem = entry.PrimaryItem;
				presetXbox360.Selected += DisableEntryHighlight;

				// Set presetps3 down
				RNRMenuItem presetPS3 = GetMenuItem("Preset PS3");
				presetPS3.SelectDownItem = entry.SecondaryItem;
				// Replaces the link to presetXBox set above, so the secondary column goes up to
				// the PS3 preset.
				entry.SecondaryItem.SelectUpItem = presetPS3;
				presetPS3.Selected += DisableEntryHighlight;
			}

			else {
				// Set the last entry's selection down to this entry
				lastEntry.PrimaryItem.SelectDownItem = entry.PrimaryItem;
				lastEntry.SecondaryItem.SelectDownItem = entry.SecondaryItem;
				entry.PrimaryItem.SelectUpItem = lastEntry.PrimaryItem;
				entry.SecondaryItem.SelectUpItem = lastEntry.SecondaryItem;
			}

			// Entries from the seventh onward start hidden; UpdateScrollView takes over visibility
			// once the slider moves.
			if (index > 5)
				go.SetActive(false);

			_controlEntries.Add(entry);
			lastEntry = entry;
			
			index ++;
		}


		// The slider is set up from the count of shown entries, not from cInput.length.
		ScrollViewSlider.SetupSlider(index, 0.0f, index);
		ScrollViewSlider.ValueChanged += UpdateScrollView;

		// Focus starts on the Presets item, which is why the highlight starts inactive.
		SelectMenuItem(GetMenuItem("Presets"));
	}
	
	/// <summary>
	/// Reads SelectedItem rather than its argument. It hides the default selection pointer and
	/// places EntryHighlight one unit back along z from the selected entry item. If no entry item
	/// matches, the highlight keeps its previous state.
	/// </summary>
	private void PlaceEntryHighlight(RNRMenuItem aItem) {
		SelectionPointer.gameObject.SetActive(false);

		for(int i=0; i < _controlEntries.Count; i++) {
			RNRControlEntry entry = _controlEntries[i];

			if (SelectedItem == entry.PrimaryItem) {
				EntryHighlight.gameObject.SetActive(true);
				EntryHighlight.transform.position = entry.PrimaryItem.transform.position - Vector3.forward;
			}
			else if (SelectedItem == entry.SecondaryItem) {
				EntryHighlight.gameObject.SetActive(true);
				EntryHighlight.transform.position = entry.SecondaryItem.transform.position - Vector3.forward;
			}
		}
	}

	private void DisableEntryHighlight(RNRMenuItem aItem) {
		EntryHighlight.SetActive(false);
	}

	private void UpdateScrollView() {
			
		// Calculate the scroll panel's position
		float y = MinScrollPosition.y + ((ScrollViewSlider.MaxValue - ScrollViewSlider.CurrentValue - MaxVisibleEntries) * EntryOffset);
		// With 10 entries, 6 visible, an offset of 55 and a slider MaxValue of 10: CurrentValue 0
		// gives start+220 (the maximum), and CurrentValue 10 gives start-330, clamped to the
		// start. A higher slider value therefore scrolls back toward the top.
		y = Mathf.Clamp(y, MinScrollPosition.y, MaxScrollPosition.y);
		// Only y changes; x and z stay at the start so the list moves straight up and down.
		ScrollParent.position = new Vector3(_scrollStartPos.x, y, _scrollStartPos.z);

		// Hide
		int firstValidIndex = -1;
		for(int i=0; i < _controlEntries.Count; i++) {
			RNRControlEntry entry = _controlEntries[i];
			if (firstValidIndex < 0) {
				// The entry whose world y lines up with the original top position becomes the
				// first visible row; with the list raised 220 units, that is entry 4 (start - 4*55
				// + 220).
				if (Mathf.Approximately(entry.transform.position.y, _scrollStartPos.y))
					firstValidIndex = i;
			}

			// If no entry lines up with the top position, every entry is hidden.
			if (firstValidIndex == -1) {
				entry.gameObject.SetActive(false);
			}
			else {
				// Shows a window of MaxVisibleEntries rows beginning at the first aligned entry.
				entry.gameObject.SetActive(i >= firstValidIndex && i < firstValidIndex + MaxVisibleEntries);
			}

		}
	}

	/// <summary>
	/// Menu up raises the slider one step, scrolling the list back toward the top before the base
	/// navigation runs.
	/// </summary>
	public override void OnMenuUp()	{
		ScrollViewSlider.IncreaseByAmount(1);
		base.OnMenuUp();
	}
	
	/// <summary>
	/// Menu down lowers the slider one step, scrolling toward later entries.
	/// </summary>
	public override void OnMenuDown() {
		ScrollViewSlider.DecreaseByAmount(1);
		base.OnMenuDown();
	}

	public override void HandleCustomInput() {
		
		base.HandleCustomInput();
		
		// Start assigns the camera, but this guard covers calls that find it still null.
		if (UICamera == null)
			UICamera = GlobalData.UIManager.Camera;

		// The rect's y is its top edge and its height extends downward, so the test rejects points
		// above y or below y - height. Example: a panel at (100,200) with MouseWheelRect
		// (20,10,300,400) accepts x from 80 to 380 and y from 190 down to -210.
		Vector3 mouseWorldPosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
		
		// Don't do anything with the mouse if it's not in the proper rect
		if (mouseWorldPosition.x< MouseActionRect.x || mouseWorldPosition.x>MouseActionRect.x + MouseActionRect.width || mouseWorldPosition.y > MouseActionRect.y || mouseWorldPosition.y <MouseActionRect.y-MouseActionRect.height) {
			return;
		}
		
		// Wheel up and down give the same slider steps as menu up and down, but without moving the
		// selection.
		if (cInput.GetButtonDown("Mouse Wheel Up")) {
			ScrollViewSlider.IncreaseByAmount(1);
		}
		if (cInput.GetButtonDown("Mouse Wheel Down")) {
			ScrollViewSlider.DecreaseByAmount(1);
		}
	}

	/// <summary>
	/// Editor outline of the mouse-wheel area, recomputed from the live position so it follows the
	/// panel while editing.
	/// </summary>
	void OnDrawGizmos() {
		Rect mouseWheelRect = new Rect(transform.position.x-MouseWheelRect.x, transform.position.y-MouseWheelRect.y, MouseWheelRect.width, MouseWheelRect.height);
		
		Vector3 topLeft = new Vector3(mouseWheelRect.x, mouseWheelRect.y);
		Vector3 topRight = new Vector3(mouseWheelRect.x + mouseWheelRect.width, mouseWheelRect.y);
		Vector3 bottomRight = new Vector2(mouseWheelRect.x + mouseWheelRect.width, mouseWheelRect.y - mouseWheelRect.height);
		Vector3 bottomLeft = new Vector3(mouseWheelRect.x, mouseWheelRect.y - mouseWheelRect.height);
		
		Gizmos.DrawLine(topLeft, topRight);
		Gizmos.DrawLine(topRight, bottomRight);
		Gizmos.DrawLine(bottomRight, bottomLeft);
		Gizmos.DrawLine(bottomLeft, topLeft);
	}
}
