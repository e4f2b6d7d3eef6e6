/*
 * Builds a scrolling list of rebindable controls from cInput's axis table and lets the player
 * replace a primary or secondary key. InitializePanel makes one RNRControlEntry per axis, chains
 * their menu items vertically and wires the slider. UpdateScrollPosition turns the slider value
 * into a list offset and a window of active rows. Confirming starts a cInput key scan; while
 * IsInputScan holds, navigation and scrolling are locked, Update animates dots and
 * HandleCustomInput polls until cInput stops scanning. EndInputScan then clears clashing keys on
 * other axes, refreshes every row and stamps _scanCompleteTime, which blocks navigation, confirm
 * and cancel for half a second.
 */
using UnityEngine;
using System.Collections.Generic;
using EventsDelegatesAndEnums;

public class RNROptionsKeybindsMenuPanel : RNRMenuPanel
{

	// - Public - //
	
	// Scroll Panel Data
	public exSpriteFont Title;
	/// <summary>
	/// Mouse-wheel hit area relative to the panel position: x is measured leftwards and y upwards
	/// from the panel to the top-left corner, and width and height extend right and down from
	/// there.
	/// </summary>
	public Rect MouseWheelRect = new Rect();
	public Camera UICamera;
	public Transform	ScrollParent;
	public GameObject	ControlEntryPrefab;
	public RNRUISlider	ScrollSlider;
	public Transform	EntryHighlight;
	/// <summary>
	/// Vertical spacing in world units between rows; rows are laid out downward by this amount and
	/// the list scrolls up by it per row.
	/// </summary>
	public float		EntryOffsetY = 55f;
	/// <summary>
	/// Rows shown at once; rows outside the window are deactivated rather than clipped.
	/// </summary>
	public int			MaxVisibleEntries = 8;
	
	// Input Scan Data
	public float InputScanIncrement = 0.5f;
	/// <summary>
	/// Number of dots the scanning placeholder reaches before it wraps back to one.
	/// </summary>
	public int	ScanPeriodCount = 4;
	
	public exSpriteFont ActionHeader;
	public string ActionHeaderTextID = string.Empty;
	public exSpriteFont PrimaryHeader;
	public string PrimaryHeaderTextID = string.Empty;
	public exSpriteFont SecondaryHeader;
	public string SecondaryHeaderTextID = string.Empty;
	
	
	
	// - Private - //
	private Vector3		_scrollStart = Vector3.zero;
	/// <summary>
	/// One entry per shown cInput axis, in cInput order with skipped axes left out, so an index
	/// here is a row position, not a cInput index.
	/// </summary>
	private List<RNRControlEntry> _controlEntries = new List<RNRControlEntry>();
	
	private Transform		_cursor;
	/// <summary>
	/// Label of the slot being rebound; it is non-null exactly while a scan runs, which is what
	/// IsInputScan reports.
	/// </summary>
	private exSpriteFont	_inputScanTarget;
	private float 			_inputScanTimer;
	/// <summary>
	/// Unscaled time at which the last scan ended; navigation, confirm and cancel are ignored for
	/// 0.5 s after it, so the press that finished the scan is not taken as a menu command.
	/// </summary>
	private float 			_scanCompleteTime;
	
	// - Public Properties - //
	public Vector3 MinScrollPos 
	{
		get { return _scrollStart; }
	}
	
	public Vector3 MaxScrollPos 
	{
		// List offset at the bottom scroll stop: with 12 entries, 8 visible and 55 spacing, the
		// parent sits 4 * 55 = 220 units above the start.
		get { return _scrollStart + (Vector3.up * (_controlEntries.Count - MaxVisibleEntries) * EntryOffsetY); }
	}
	
	// - Private Properties - //
	private float	XMin { get { return transform.position.x - MouseWheelRect.x; } }
	private float XMax	{ get { return XMin + MouseWheelRect.width; } }
	private float YMax	{ get { return transform.position.y + MouseWheelRect.y; } }
	private float YMin	{ get { return YMax - MouseWheelRect.height; } }
	
	
	// - Properties - //
	
	public bool IsInputScan
	{
		get { return _inputScanTarget != null; }
	}
	
	
	// - Panel Functions - //
	
	protected override void InitializePanel()
	{
		// Captured before any scrolling, so it stays the top-of-list position.
		_scrollStart = ScrollParent.position;
		UICamera = GlobalData.UIManager.Camera;
		_cursor = GlobalData.UIManager.GetComponent<RNRGUICursor>().Cursor.transform;
		
		// Kept separate from i because skipped axes take no row; it sets both the row position and
		// the index of the row above.
		int indexCount = 0;
		for (int i = 0; i < cInput.length; i++)
		{
			string axisName = cInput.GetText(i, 0);
			// Mouse wheel and menu axes are not offered for rebinding.
			if (axisName.Contains("Mouse Wheel") || axisName.Contains("Menu")) continue;
			
			string primaryKey = cInput.GetText(i, 1);
			string secondaryKey = cInput.GetText(i, 2);
			
			GameObject controlEntry = (GameObject)Instantiate(ControlEntryPrefab, ScrollParent.position + (Vector3.down * indexCount * EntryOffsetY), Quaternion.identity);
			controlEntry.transform.parent = ScrollParent;
			
			RNRControlEntry entry = controlEntry.GetComponent<RNRControlEntry>();
			entry.SetupEntry(axisName, primaryKey, secondaryKey, this);
			
			// Items are added primary then secondary per row, so MenuItems[0] is the first row's
			// primary slot.
			MenuItems.Add(entry.PrimaryItem);
			MenuItems.Add(entry.SecondaryItem);
			
			// Links each column to the row above and below so up/down stays in the same column;
			// the first row gets no up link and the last no down link here.
			if (indexCount > 0)
			{
				RNRControlEntry prevEntry = _controlEntries[indexCount-1];
				entry.PrimaryItem.SelectUpItem = prevEntry.PrimaryItem;
				entry.SecondaryItem.SelectUpItem = prevEntry.SecondaryItem;
				
				prevEntry.PrimaryItem.SelectDownItem = entry.PrimaryItem;
				prevEntry.SecondaryItem.SelectDownItem = entry.SecondaryItem;
			}
			
			_controlEntries.Add(entry);
			indexCount++;
		}
		
		for (int i = 0; i < _controlEntries.Count; i++)
		{
			RNRControlEntry entry = _controlEntries[i];
			// Only the first MaxVisibleEntries rows start active, matching the top-of-list
			// position set next.
			entry.gameObject.SetActive(i >= 0 && i < MaxVisibleEntries);
		}

		ScrollParent.position = MinScrollPos;
		// The slider's maximum and first argument are both the hidden-row count; because
		// UpdateScrollPosition reads MaxValue - CurrentValue as rows scrolled, a value at the
		// maximum means the top of the list.
		ScrollSlider.SetupSlider(_controlEntries.Count - MaxVisibleEntries, 0, (_controlEntries.Count - MaxVisibleEntries), (_controlEntries.Count - MaxVisibleEntries));
		ScrollSlider.ValueChanged += UpdateScrollPosition;
		
		SelectMenuItem(MenuItems[0]);
	}
	
	private void UpdateScrollPosition()
	{
		// With max 4 and current 3, one row is scrolled: the list moves up 55 units and rows 1 to
		// 8 become active.
		Vector3 targetPos = MinScrollPos + (Vector3.up * (ScrollSlider.MaxValue - ScrollSlider.CurrentValue) * EntryOffsetY);
		ScrollParent.position = targetPos;
		
		int entryIndex = (int)(ScrollSlider.MaxValue - ScrollSlider.CurrentValue);
		for (int i = 0; i < _controlEntries.Count; i++)
		{
			RNRControlEntry entry = _controlEntries[i];
			entry.gameObject.SetActive(i >= entryIndex && i < entryIndex + MaxVisibleEntries);
			
			if (SelectedItem == entry.PrimaryItem || SelectedItem == entry.SecondaryItem)
			{
				// The highlight is hidden when the selected row scrolls out of the window;
				// DisplayTooltip or the up/down jump branches show it again.
				EntryHighlight.gameObject.SetActive(SelectedItem.gameObject.activeInHierarchy);
			}
		}
	}
	
	public override void DisplayTooltip ()
	{
		base.DisplayTooltip();
		if (!EntryHighlight.gameObject.activeSelf) EntryHighlight.gameObject.SetActive(true);
	}
	
	public override void UpdateLocalization()
	{
		Title.text = GlobalData.GetLocalizedString("MENU_KEYBINDS");
		Title.Commit();
		base.UpdateLocalization();
	}
	
	// - Panel Menu Navigation - //
	
	public override void OnMenuUp()
	{
		// Ignored during a scan, while the highlight is hidden, and for 0.5 s after a scan ends.
		if (IsInputScan || 
			!EntryHighlight.gameObject.activeSelf ||
			Time.realtimeSinceStartup - _scanCompleteTime < 0.5f)
		{
			return;
		}
	
		if (SelectedItem.gameObject.activeSelf)
		{
			base.OnMenuUp();
			
			// If the base move landed on a row outside the window, scroll one step toward the top
			// so it becomes visible.
			if (!SelectedItem.gameObject.activeInHierarchy)
				ScrollSlider.IncreaseByIncrement();
		}
		else
		{
			// When the selected item is inactive, jump into the window and keep the same column;
			// the first active row is the window's top, so the target is its bottom row, clamped
			// to the list end.
			RNRControlEntry activeEntry = SelectedItem.transform.GetComponentUpward<RNRControlEntry>();
			bool isPrimaryItem = SelectedItem == activeEntry.PrimaryItem;
			
			for (int i = 0; i < _controlEntries.Count; i++)
			{
				RNRControlEntry entry = _controlEntries[i];
				if (entry.gameObject.activeSelf)
				{
					int nextEntry = Mathf.Clamp(i + MaxVisibleEntries - 1, 0, _controlEntries.Count-1);
					RNRControlEntry targetEntry = _controlEntries[nextEntry];
					SelectMenuItem(isPrimaryItem ? targetEntry.PrimaryItem : targetEntry.SecondaryItem);
					
					EntryHighlight.gameObject.SetActive(true);
					break;
				}
			}
		}
	}
	
	public override void OnMenuDown()
	{
		if (IsInputScan || 
			!EntryHighlight.gameObject.activeSelf ||
			Time.realtimeSinceStartup - _scanCompleteTime < 0.5f)
		{
			return;
		}
	
		if (SelectedItem.gameObject.activeSelf)
		{
			base.OnMenuDown();
			
			// Moving onto a row below the window scrolls one step down.
			if (!SelectedItem.gameObject.activeInHierarchy)
				ScrollSlider.DecreaseByIncrement();
		}
		else
		{
			RNRControlEntry activeEntry = SelectedItem.transform.GetComponentUpward<RNRControlEntry>();
			bool isPrimaryItem = SelectedItem == activeEntry.PrimaryItem;
			
			for (int i = 0; i < _controlEntries.Count; i++)
			{
				RNRControlEntry entry = _controlEntries[i];
				if (entry.gameObject.activeSelf)
				{
					// Jumps to the top visible row in the same column.
					RNRControlEntry targetEntry = _controlEntries[i];
					SelectMenuItem(isPrimaryItem ? targetEntry.PrimaryItem : targetEntry.SecondaryItem);
					EntryHighlight.gameObject.SetActive(true);
					break;
				}
			}
		}
	}
	
	public override void OnMenuLeft ()
	{
		if (IsInputScan || 
			!EntryHighlight.gameObject.activeSelf ||
			Time.realtimeSinceStartup - _scanCompleteTime < 0.5f)
		{
			return;
		}
		
		if (SelectedItem.gameObject.activeSelf)
		{
			base.OnMenuLeft();
		}
	}
	
	public override void OnMenuRight ()
	{
		if (IsInputScan || 
			!EntryHighlight.gameObject.activeSelf ||
			Time.realtimeSinceStartup - _scanCompleteTime < 0.5f)
		{
			return;
		}
		
		if (SelectedItem.gameObject.activeSelf)
		{
			base.OnMenuRight();
		}
	}
	
	
	public override void OnMenuConfirm ()
	{
		// A confirm during a scan is swallowed rather than starting another scan.
		if (!EntryHighlight.gameObject.activeSelf ||
			Time.realtimeSinceStartup - _scanCompleteTime < 0.5f)
		{
			return;
		}
		
		if (!IsInputScan)
		{
			BeginInputScan();
		}
	}

	public override void HandleCustomInput ()
	{
		if (UICamera == null)
		{
			return;
		}
		
		if (IsInputScan)
		{
			DetermineInputChange();
		}
		else
		{
			// Wheel scrolling only acts while the cursor is inside MouseWheelRect.
			Vector3 curPos = _cursor.position;
			if (curPos.x > XMin && curPos.x < XMax &&
				curPos.y > YMin && curPos.y < YMax)
			{
				if (cInput.GetButtonDown("Mouse Wheel Up"))
				{
					// Wheel up raises the slider value, which scrolls toward the top.
					ScrollSlider.IncreaseByIncrement();
				}
				if (cInput.GetButtonDown("Mouse Wheel Down"))
				{
					ScrollSlider.DecreaseByIncrement();
				}
			}
		}
	}
	
	// - Input Handling - //
	
	private void DetermineInputChange()
	{
		// Wait for each input change to be scanned
		if (!cInput.scanning)
		{
			// cInput.scanning turns false once the key scan started in BeginInputScan has
			// finished.
			EndInputScan();
		}
	}
	
	private void BeginInputScan()
	{
		// Locks the slider and selection so the scanned slot cannot change before EndInputScan
		// unlocks them.
		ScrollSlider.IsAllowChange = false;
		IsAllowSelectionChange = false;
		
		_inputScanTimer = 0f;
		_inputScanTarget = SelectedItem.GetComponentInChildren<exSpriteFont>();
		// Placeholder that Update grows into animated dots until the scan ends.
		_inputScanTarget.text = ".";
		_inputScanTarget.Commit();
		
		RNRControlEntry activeEntry = _inputScanTarget.transform.GetComponentUpward<RNRControlEntry>();

		// find this input action and assign the primary button
		for (int i = 0; i < cInput.length; i++)
		{
			string axisName = cInput.GetText(i, 0);
			if (activeEntry.AxisName == axisName)
			{
				// Starts cInput's key scan for this axis, slot 1 for the primary column and 2 for
				// the secondary.
				cInput.ChangeKey(i, SelectedItem == activeEntry.PrimaryItem ? 1 : 2);
				break;
			}
		}
	}
	
	private void EndInputScan()
	{
		// Must run before the target is cleared, because it finds the rebound axis through
		// _inputScanTarget.
		UpdateInputEntries();
		_inputScanTarget = null;
	
		IsAllowSelectionChange = true;
		ScrollSlider.IsAllowChange = true;
		
		_scanCompleteTime = Time.realtimeSinceStartup;
	}
	
	private void UpdateInputEntries()
	{
		string scanAxisName = _inputScanTarget.transform.GetComponentUpward<RNRControlEntry>().AxisName;
		string scanPrimary = cInput.GetText(scanAxisName, 1);
		string scanSecondary = cInput.GetText(scanAxisName, 2);
		
		// Update all of our key bindings to see if something conflicts with our new input scan.
		for (int i = 0; i < cInput.length; i++)
		{
			string axisName = cInput.GetText(i, 0);
			if (axisName.Contains("Menu") || axisName.Contains("Mouse Wheel")) continue;
			
			string curPrimary	= cInput.GetText(i, 1);
			string curSecondary	= cInput.GetText(i, 2);
			if (axisName != scanAxisName)
			{
				// Another axis whose primary equals the new primary loses its primary; otherwise,
				// one whose secondary equals the new secondary loses its secondary. Keys are
				// compared slot by slot only, and skipped axes are left alone.
				if (curPrimary == scanPrimary)
				{
					cInput.ChangeKey(axisName, "None", curSecondary);
				}
				else if (curSecondary == scanSecondary)
				{
					cInput.ChangeKey(axisName, curPrimary, "None");
				}
			}
		}
		
		// Every row is redrawn from cInput, because the scan may also have cleared keys on other
		// rows.
		for (int i = 0; i < _controlEntries.Count; i++)
		{
			RNRControlEntry entry = _controlEntries[i];
			entry.UpdateKeyAssignment(cInput.GetText(entry.AxisName, 1), cInput.GetText(entry.AxisName, 2));
		}
	}
	
	public override void OnMenuCancel()
	{
		// don't close menu if it's been less than a half second since our last scan
		if (Time.realtimeSinceStartup - _scanCompleteTime < 0.5f)
		{
			return;
		}
		
		base.OnMenuCancel();
	}
	
	protected override void Update()
	{
		base.Update();
		
		if (SelectedItem != null)
		{
			// The highlight follows the selected item, offset one unit toward -Z.
			EntryHighlight.position = SelectedItem.transform.position - Vector3.forward;
		}
		
		// animate the "..." when scanning for input
		if (IsInputScan)
		{
			// Adds a dot every InputScanIncrement seconds of unscaled time; with ScanPeriodCount 4
			// the text runs . .. ... .... and then back to a single dot.
			if (_inputScanTimer > InputScanIncrement)
			{
				_inputScanTimer = 0f;
				if (_inputScanTarget.text.Length >= ScanPeriodCount)
				{
					_inputScanTarget.text = string.Empty;
				}
				_inputScanTarget.text += ".";
				_inputScanTarget.Commit();
			}
			_inputScanTimer += GameTimer.DeltaTimeUnscaled;
		}
	}
	
	private void OnDrawGizmos()
	{
		// Outlines the mouse-wheel area in the scene view.
		Vector3 topLeft = new Vector3(XMin, YMax);
		Vector3 topRight = new Vector3(XMax, YMax);
		Vector3 bottomRight = new Vector3(XMax, YMin);
		Vector3 bottomLeft = new Vector3(XMin, YMin);
		
		Gizmos.DrawLine(topLeft, topRight);
		Gizmos.DrawLine(topRight, bottomRight);
		Gizmos.DrawLine(bottomRight, bottomLeft);
		Gizmos.DrawLine(bottomLeft, topLeft);
	}
	
}
