// Stand-in for the cInput plugin (rebindable named inputs): a small working replacement written from
// its callers. Each input has a name and two bindings (column 1 primary, column 2 secondary), named
// as KeyCode members, "Mouse Wheel Up"/"Mouse Wheel Down", "JoyN Axis M+"/"JoyN Axis M-" or "None".
// Axes pair a negative and a positive input. Everything is read through UnityEngine.Input and kept
// in PlayerPrefs, which stays the source of truth, so bindings survive a restart.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
	private const string InputsKey = "cInput_inputs";
	private const string AxesKey = "cInput_axes";
	// An analog binding counts as pressed once pushed half way.
	private const float PressThreshold = 0.5f;
	private const string WheelAxis = "Mouse ScrollWheel";

	// Rows of {name, primary, secondary} in definition order; axes map to {negative, positive}.
	private static List<string[]> _inputs = new List<string[]>();
	private static Dictionary<string, string[]> _axes = new Dictionary<string, string[]>();
	private static string _inputsRaw = "";
	private static string _axesRaw = "";

	// Analog bindings (wheel, joystick axes) have no down/up events of their own: their values are
	// sampled once a frame and compared with the sample before.
	private class Sample { public int Frame = -1; public float Previous; public float Current; }
	private static Dictionary<string, Sample> _samples = new Dictionary<string, Sample>();

	private static int _scanIndex = -1;
	private static int _scanColumn;
	private static int _scanStartFrame;

	public static bool allowDuplicates;

	/// True while ChangeKey waits for the next key, button, wheel or stick move.
	public static bool scanning
	{
		get
		{
			Scan();
			return _scanIndex >= 0;
		}
	}

	public static int length
	{
		get
		{
			Load();
			return _inputs.Count;
		}
	}

	public static bool IsKeyDefined(string aName)
	{
		return Find(aName) >= 0;
	}

	public static bool IsAxisDefined(string aName)
	{
		Load();
		return _axes.ContainsKey(aName);
	}

	/// Defines an input with its default bindings (or redefines it).
	public static void SetKey(string aName, string aPrimary, string aSecondary = "None")
	{
		int index = Find(aName);
		if (index < 0)
		{
			_inputs.Add(new string[] { aName, aPrimary, aSecondary });
		}
		else
		{
			_inputs[index] = new string[] { aName, aPrimary, aSecondary };
		}
		Save();
	}

	public static void SetAxis(string aName, string aNegative, string aPositive)
	{
		Load();
		_axes[aName] = new string[] { aNegative, aPositive };
		Save();
	}

	public static void ChangeKey(string aName, string aPrimary, string aSecondary)
	{
		string[] row = Row(aName);
		if (row != null)
		{
			row[1] = aPrimary;
			row[2] = aSecondary;
			Save();
		}
	}

	/// Starts a scan: the next input pressed (from the next frame on) is bound to that column.
	public static void ChangeKey(int aIndex, int aColumn)
	{
		Load();
		_scanIndex = aIndex;
		_scanColumn = aColumn;
		_scanStartFrame = Time.frameCount;
	}

	/// Column 0 is the input's name, 1 its primary and 2 its secondary binding.
	public static string GetText(int aIndex, int aColumn = 0)
	{
		Load();
		return _inputs[aIndex][aColumn];
	}

	public static string GetText(string aName, int aColumn)
	{
		string[] row = Row(aName);
		return row == null ? string.Empty : row[aColumn];
	}

	public static bool GetKey(string aName)
	{
		return Query(aName, 0);
	}

	public static bool GetKeyDown(string aName)
	{
		return Query(aName, 1);
	}

	public static bool GetKeyUp(string aName)
	{
		return Query(aName, 2);
	}

	public static bool GetButton(string aName)
	{
		return Query(aName, 0);
	}

	public static bool GetButtonDown(string aName)
	{
		return Query(aName, 1);
	}

	public static bool GetButtonUp(string aName)
	{
		return Query(aName, 2);
	}

	/// Positive input minus negative input, each the strongest of its two bindings.
	public static float GetAxisRaw(string aName)
	{
		Load();
		string[] axis;
		if (!_axes.TryGetValue(aName, out axis))
		{
			Debug.LogError("cInput: no axis named " + aName);
			return 0f;
		}
		return InputValue(axis[1]) - InputValue(axis[0]);
	}

	// - Bindings - //

	// aMode: 0 held, 1 pressed this frame, 2 released this frame.
	private static bool Query(string aName, int aMode)
	{
		Scan();
		string[] row = Row(aName);
		return row != null && (BindingState(row[1], aMode) || BindingState(row[2], aMode));
	}

	private static float InputValue(string aName)
	{
		int index = Find(aName);
		if (index < 0)
		{
			return 0f;
		}
		return Mathf.Max(BindingValue(_inputs[index][1]), BindingValue(_inputs[index][2]));
	}

	private static bool BindingState(string aBinding, int aMode)
	{
		KeyCode key;
		if (TryKeyCode(aBinding, out key))
		{
			return aMode == 0 ? Input.GetKey(key) : aMode == 1 ? Input.GetKeyDown(key) : Input.GetKeyUp(key);
		}
		if (aBinding == "None" || string.IsNullOrEmpty(aBinding))
		{
			return false;
		}
		Sample sample = SampleOf(aBinding);
		bool isDown = sample.Current >= PressThreshold;
		bool wasDown = sample.Previous >= PressThreshold;
		return aMode == 0 ? isDown : aMode == 1 ? isDown && !wasDown : wasDown && !isDown;
	}

	private static float BindingValue(string aBinding)
	{
		KeyCode key;
		if (TryKeyCode(aBinding, out key))
		{
			return Input.GetKey(key) ? 1f : 0f;
		}
		if (aBinding == "None" || string.IsNullOrEmpty(aBinding))
		{
			return 0f;
		}
		return SampleOf(aBinding).Current;
	}

	private static bool TryKeyCode(string aBinding, out KeyCode aKey)
	{
		return Enum.TryParse<KeyCode>(aBinding, out aKey) && aKey != KeyCode.None;
	}

	// The value of an analog binding in its own direction, 0 to 1.
	private static float AnalogValue(string aBinding)
	{
		if (aBinding == "Mouse Wheel Up")
		{
			return Input.GetAxis(WheelAxis) > 0f ? 1f : 0f;
		}
		if (aBinding == "Mouse Wheel Down")
		{
			return Input.GetAxis(WheelAxis) < 0f ? 1f : 0f;
		}
		char sign = aBinding[aBinding.Length - 1];
		float value = Input.GetAxisRaw(aBinding.Substring(0, aBinding.Length - 1));
		return Mathf.Clamp01(sign == '-' ? -value : value);
	}

	private static Sample SampleOf(string aBinding)
	{
		Sample sample;
		if (!_samples.TryGetValue(aBinding, out sample))
		{
			sample = new Sample();
			_samples[aBinding] = sample;
		}
		if (sample.Frame != Time.frameCount)
		{
			// A binding not looked at for a while compares with the last value seen.
			sample.Previous = sample.Frame < 0 ? 0f : sample.Current;
			sample.Current = AnalogValue(aBinding);
			sample.Frame = Time.frameCount;
		}
		return sample;
	}

	// - Scanning - //

	private static void Scan()
	{
		if (_scanIndex < 0 || Time.frameCount <= _scanStartFrame)
		{
			return;
		}
		string pressed = PressedBinding();
		if (pressed == null)
		{
			return;
		}
		Load();
		if (!allowDuplicates)
		{
			foreach (string[] row in _inputs)
			{
				for (int column = 1; column <= 2; column++)
				{
					if (row[column] == pressed)
					{
						row[column] = "None";
					}
				}
			}
		}
		_inputs[_scanIndex][_scanColumn] = pressed;
		_scanIndex = -1;
		Save();
	}

	private static string PressedBinding()
	{
		foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
		{
			if (key != KeyCode.None && Input.GetKeyDown(key))
			{
				return key.ToString();
			}
		}
		float wheel = Input.GetAxis(WheelAxis);
		if (wheel != 0f)
		{
			return wheel > 0f ? "Mouse Wheel Up" : "Mouse Wheel Down";
		}
		for (int joystick = 1; joystick <= 4; joystick++)
		{
			for (int axis = 1; axis <= 10; axis++)
			{
				string name = "Joy" + joystick + " Axis " + axis;
				float value = Input.GetAxisRaw(name);
				if (Mathf.Abs(value) >= PressThreshold)
				{
					return name + (value > 0f ? "+" : "-");
				}
			}
		}
		return null;
	}

	// - Storage - //

	private static int Find(string aName)
	{
		Load();
		for (int i = 0; i < _inputs.Count; i++)
		{
			if (_inputs[i][0] == aName)
			{
				return i;
			}
		}
		return -1;
	}

	// The input's row, or null (with an error) when there is none of that name.
	private static string[] Row(string aName)
	{
		int index = Find(aName);
		if (index < 0)
		{
			Debug.LogError("cInput: no input named " + aName);
			return null;
		}
		return _inputs[index];
	}

	// Re-reads the bindings whenever the stored text differs from what was last read or written.
	private static void Load()
	{
		string inputsRaw = PlayerPrefs.GetString(InputsKey, "");
		if (inputsRaw != _inputsRaw)
		{
			_inputsRaw = inputsRaw;
			_inputs = new List<string[]>();
			foreach (string[] row in Split(inputsRaw))
			{
				_inputs.Add(row);
			}
		}
		string axesRaw = PlayerPrefs.GetString(AxesKey, "");
		if (axesRaw != _axesRaw)
		{
			_axesRaw = axesRaw;
			_axes = new Dictionary<string, string[]>();
			foreach (string[] row in Split(axesRaw))
			{
				_axes[row[0]] = new string[] { row[1], row[2] };
			}
		}
	}

	private static IEnumerable<string[]> Split(string aRaw)
	{
		foreach (string line in aRaw.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] row = line.Split('\t');
			if (row.Length == 3)
			{
				yield return row;
			}
		}
	}

	private static void Save()
	{
		List<string> lines = new List<string>();
		foreach (string[] row in _inputs)
		{
			lines.Add(string.Join("\t", row));
		}
		string inputsRaw = string.Join("\n", lines.ToArray());

		lines.Clear();
		foreach (KeyValuePair<string, string[]> axis in _axes)
		{
			lines.Add(axis.Key + "\t" + axis.Value[0] + "\t" + axis.Value[1]);
		}
		string axesRaw = string.Join("\n", lines.ToArray());

		if (inputsRaw != _inputsRaw)
		{
			_inputsRaw = inputsRaw;
			PlayerPrefs.SetString(InputsKey, inputsRaw);
		}
		if (axesRaw != _axesRaw)
		{
			_axesRaw = axesRaw;
			PlayerPrefs.SetString(AxesKey, axesRaw);
		}
	}
}
