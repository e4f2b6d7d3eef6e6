/*
 * Builds one row of the controls menu. SetupEntry stores the action name, looks up its localized
 * label and shrinks the label to fit MaxLabelWidth, then shows both key bindings.
 * UpdateKeyAssignment can be called again later to refresh only the two binding labels with
 * shortened button names.
 */
using UnityEngine;

public class RNRControlEntry : MonoBehaviour 
{
	public exSpriteFont ControlLabel;
	
	public RNRMenuItem PrimaryItem;
	public RNRMenuItem SecondaryItem;
	
	public exSpriteFont PrimaryLabel;
	public exSpriteFont SecondaryLabel;
	
	private string _axisName = string.Empty;
	
	public float MaxLabelWidth = 250.0f;
	
	public string AxisName { get { return _axisName; } }
	
	public void SetupEntry(string aAction, string aPrimaryKey, string aSecondaryKey, RNRMenuPanel aPanel)
	{
		_axisName = aAction;
		
		// The action is upper-cased and spaces become underscores to form the lookup key, so "Move
		// Left" looks up INPUTAXIS_MOVE_LEFT.
		string action = _axisName.ToUpper();
		
		action = action.Replace(" ", "_");
		
		ControlLabel.text = GlobalData.GetLocalizedString("INPUTAXIS_" + action);
		ControlLabel.Commit();
		
		float actionLength = 0.0f;
		
		// The width is summed from the character rects, which are read after Commit. If it exceeds
		// the maximum, the scale is multiplied by the ratio: a 500-wide label against 250 is
		// halved.
		for (int i = 0; i < ControlLabel.text.Length; ++i)
		{
			actionLength += ControlLabel.GetCharRect(i).width;
		}
		
		if (actionLength > MaxLabelWidth)
			ControlLabel.transform.localScale *= MaxLabelWidth / actionLength;
		
		UpdateKeyAssignment(aPrimaryKey, aSecondaryKey);
		
		PrimaryItem.Panel = aPanel;
		SecondaryItem.Panel = aPanel;
	}
	
	public void UpdateKeyAssignment(string aPrimaryKey, string aSecondaryKey)
	{
		aPrimaryKey = GetBestButtonName(aPrimaryKey);
		
		PrimaryLabel.text = aPrimaryKey;
		PrimaryLabel.Commit();
		
		aSecondaryKey = GetBestButtonName(aSecondaryKey);
		
		SecondaryLabel.text = aSecondaryKey;
		SecondaryLabel.Commit();
	}
	
	private string GetBestButtonName(string aKey)
	{
		// Replacements run in order. Alpha is dropped and Left and Right gain a trailing space, so
		// Alpha1 shows as "1" and LeftShift as "Left Shift".
		aKey = aKey.Replace("JoystickButton", "Joy Bttn ");
		aKey = aKey.Replace("Joystick1Button", "Joy1 Bttn ");
		aKey = aKey.Replace("Joystick2Button", "Joy2 Bttn ");
		aKey = aKey.Replace("Joystick3Button", "Joy3 Bttn ");
		aKey = aKey.Replace("Joystick4Button", "Joy4 Bttn ");
		aKey = aKey.Replace("Joystick5Button", "Joy5 Bttn ");
		aKey = aKey.Replace("Alpha", string.Empty);
		aKey = aKey.Replace("Left", "Left ");
		aKey = aKey.Replace("Right", "Right ");
		
		return aKey;
	}
	
	void OnDrawGizmos()
	{
		if (ControlLabel == null) return;
		
		// Draws the allowed label width, centered on the label, as a line in the editor.
		Gizmos.DrawLine(ControlLabel.transform.position + (Vector3.left * (MaxLabelWidth / 2.0f)), 
			ControlLabel.transform.position + (Vector3.right * (MaxLabelWidth / 2.0f)));
	}
}
