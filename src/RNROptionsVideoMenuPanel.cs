/*
 * Lets the player choose a screen resolution and a full-screen flag, and holds both as pending
 * values until they are applied. InitializePanel filters Screen.resolutions down to 4:3 and 16:9
 * sizes, finds the index of the current size and wires the menu items. Left and right on the
 * Resolution item step _resolutionIndex through that list, and toggling full screen flips the
 * check object. Both mark changes as pending through FlagChangesMade, which enables the Apply item
 * and routes navigation to it. The Screen API is only called when Apply, Reset or a confirmed
 * close runs the settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RNROptionsVideoMenuPanel : RNRMenuPanel
{
	public GameObject FullScreenCheck;
	
	public exSpriteFont ResolutionLabel;
	/// <summary>
	/// Index into _availableResolutions of the size shown on the label. It stays 0 if the current
	/// screen size is not in the filtered list.
	/// </summary>
	private int _resolutionIndex = 0;
	
	public Color InactiveMultiply = Color.gray;
	public Color InactiveScreen = Color.gray;
	private bool _changesMade = false;
	private Renderer _applyChangesRenderer;
	
	private List<Resolution> _availableResolutions = new List<Resolution>();
	public string ConfirmChangesID = string.Empty;
	
	protected override void InitializePanel()
	{				
		// hook up menu item events
		GetMenuItem("Full Screen").Clicked += ToggleFullScreen;
		
		RNRMenuItem applyItem = GetMenuItem("Apply Changes");
		applyItem.Clicked += ApplyDesiredSettings;
		_applyChangesRenderer = applyItem.SpriteFont.renderer;
		
		RNRMenuItem resetItem = GetMenuItem("Reset Defaults");
		resetItem.Clicked += ResetDefaultSettings;
		
		// set up apply changes visuals		
		_applyChangesRenderer.material.SetColor("_Multiply", InactiveMultiply);
		_applyChangesRenderer.material.SetColor("_Screen", InactiveScreen);
		RNRHelper.AddMaterialDestructor(_applyChangesRenderer.gameObject);
		
		// Apply starts disabled. FlagChangesMade turns its collider back on once something
		// changes.
		applyItem.collider.enabled = false;
		
		GetMenuItem("Back").Clicked += ClosePanelWithPrompt;
		
		// Tolerance example: 1280x1024 gives a ratio of 1.25, which is 0.083 away from 4:3 and far
		// from 16:9, so 5:4 sizes are dropped.
		for (int i = 0; i < Screen.resolutions.Length; i++)
		{
			Resolution resolution = Screen.resolutions[i];
			
			// Near-ratios pass too, so 1366x768 counts as 16:9.
			if (Mathf.Abs(((float)resolution.width / resolution.height) - (4f / 3f)) < 0.01f ||
				Mathf.Abs(((float)resolution.width/ resolution.height) - (16f / 9f)) < 0.01f)
			{
				_availableResolutions.Add(resolution);
			}
		}
		
		// Every later lookup indexes this list directly, so at least one resolution must pass the
		// filter above.
		for (int i = 0; i < _availableResolutions.Count; i++)
		{
			Resolution resolution = _availableResolutions[i];
			
			if (Screen.width == resolution.width && Screen.height == resolution.height)
			{
				_resolutionIndex = i;
				break;
			}
		}
		
		FullScreenCheck.SetActive(Screen.fullScreen);
		SetDesiredResolution();

		UpdateLocalization();
		// With false, this also selects Back, so the panel opens with Back highlighted and Apply
		// left out of navigation.
		FlagChangesMade(false);
	}
	
	private void ApplyDesiredSettings(RNRMenuItem aItem)
	{
		Resolution resolution = _availableResolutions[_resolutionIndex];
		
		Screen.SetResolution(resolution.width, resolution.height, FullScreenCheck.activeSelf);
		QualitySettings.vSyncCount = 1;
		
		FlagChangesMade(false);
	}
	
	private void ResetDefaultSettings(RNRMenuItem aItem)
	{
		// If no 1280x720 entry passed the filter, the index keeps its earlier value, and the
		// ApplyDesiredSettings call at the end sets that size instead.
		for (int i = 0; i < _availableResolutions.Count; i++)
		{
			Resolution resolution = _availableResolutions[i];
			
			if (resolution.width == 1280 && resolution.height == 720)
			{
				_resolutionIndex = i;
				break;
			}
		}
		
		Screen.SetResolution(1280, 720, true);
		QualitySettings.vSyncCount = 1;
		
		SetDesiredResolution();
		FullScreenCheck.SetActive(true);
		// Applies again from the updated index and check, and clears the pending flag, which sends
		// the selection back to Back.
		ApplyDesiredSettings(aItem);
	}
	
	public void ToggleFullscreen()
	{
		ToggleFullScreen(null);
	}
	
	public void SelectFullscreen()
	{
		SelectMenuItem(GetMenuItem("Full Screen"));
	}
	
	private void ToggleFullScreen(RNRMenuItem aItem)
	{		
		FullScreenCheck.SetActive(!FullScreenCheck.activeSelf);
		
		FlagChangesMade(true);
    }
	
	public void SelectVSync()
	{
		SelectMenuItem(GetMenuItem("VSync"));
	}
	
	public override void OnMenuLeft()
	{
	    if (SelectedItem.Name == "Resolution" )
        {
            DecrementResolution();
        }
        else
        {
            base.OnMenuLeft();
        }
    }
	
    public override void OnMenuRight()
    {
        if (SelectedItem.Name == "Resolution")
        {
            IncrementResolution();
        }
        else
        {
            base.OnMenuRight();
        }
    }
	
	public void IncrementResolution()
	{
		// Wraps forward: with four entries, index 3 becomes (3 + 1) % 4 = 0.
		_resolutionIndex = ((_resolutionIndex + 1) % _availableResolutions.Count);
		
		SetDesiredResolution();
		FlagChangesMade(true);
	}
	
	public void DecrementResolution()
	{
		_resolutionIndex--;
		
		// Wraps backward: from 0 the decrement gives -1, which becomes Count - 1.
		if (_resolutionIndex < 0)
		{
			_resolutionIndex = _availableResolutions.Count - 1;
		}
		
		SetDesiredResolution();
		FlagChangesMade(true);
	}
	
	private void SetDesiredResolution()
	{
		Resolution resolution = _availableResolutions[_resolutionIndex];
		
		ResolutionLabel.text = string.Concat(resolution.width, "x", resolution.height);
		ResolutionLabel.Commit();
	}
	
	private void FlagChangesMade(bool aState)
	{
		_changesMade = aState;
		
		RNRMenuItem applyItem = GetMenuItem("Apply Changes");
		RNRMenuItem fullscreenItem = GetMenuItem("Full Screen");
		RNRMenuItem resetItem = GetMenuItem("Reset Defaults");
		
		// With changes pending, down from Full Screen and up from Reset both land on Apply.
		// Otherwise those two items link to each other and skip the disabled Apply.
		if (_changesMade)
		{
			fullscreenItem.SelectDownItem = applyItem;
			resetItem.SelectUpItem = applyItem;
			_applyChangesRenderer.material.SetColor("_Multiply", Color.white);
			_applyChangesRenderer.material.SetColor("_Screen", Color.black);
			
			applyItem.collider.enabled = true;
		}
		else
		{
			fullscreenItem.SelectDownItem = resetItem;
			resetItem.SelectUpItem = fullscreenItem;

			applyItem.collider.enabled = false;
			
			// switch visuals
			_applyChangesRenderer.material.SetColor("_Multiply", InactiveMultiply);
			_applyChangesRenderer.material.SetColor("_Screen", InactiveScreen);
			
			SelectMenuItem(GetMenuItem("Back"));
		}
	}
	
	public override void OnMenuCancel()
	{
		ClosePanelWithPrompt(null);
	}
	
	private void ClosePanelWithPrompt(RNRMenuItem aItem)
	{
		if (_changesMade)
		{
            // The two method-name strings match ConfirmChangesAndClose and CancelChangesAndClose
            // below, so they must be kept in step if those methods are renamed.
            RNRGameManager.OpenDialogPrompt( string.Empty, ConfirmChangesID, gameObject, "ConfirmChangesAndClose", "CancelChangesAndClose" );
		}
		else
		{
			base.OnMenuCancel();
		}
	}
	
	public void ConfirmChangesAndClose()
	{
		ApplyDesiredSettings(null);
		ClosePanel();
	}
	
	/// <summary>
	/// Closes without applying, so the screen keeps whatever was last applied.
	/// </summary>
	public void CancelChangesAndClose()
	{
		ClosePanel();
	}
}
