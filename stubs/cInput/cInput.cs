// Stand-in for the cInput package (a key-rebinding input manager): named actions bound to keys, read from UnityEngine.Input.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Actions ("Steal", "MoveLeft") each have a primary and a secondary key, named as KeyCode names
/// ("Space", "Mouse0"); an axis is a pair of actions (negative, positive). ChangeKey starts a scan:
/// the next key pressed in a later frame becomes the binding. As the package does, the bindings
/// are kept in PlayerPrefs (one "cInput_" + action + "_1" and "_2" string each) whenever they change,
/// and SetKey takes an action's saved keys over its defaults, so a rebinding outlives the run.
/// </summary>
public static class cInput
{
	private const int MaxInputs = 99;

	// Per input slot, in the order the actions were set: name, bound key names ("" = none), defaults.
	private static string[] _inputName = new string[MaxInputs];
	private static string[] _axisPrimary = new string[MaxInputs];
	public static string[] _axisSecondary = new string[MaxInputs];
	private static string[] _defaultPrimary = new string[MaxInputs];
	private static string[] _defaultSecondary = new string[MaxInputs];
	private static int _inputLength;

	private static Dictionary<string, string[]> _axes = new Dictionary<string, string[]>();
	private static HashSet<KeyCode> _forbidden = new HashSet<KeyCode>();

	/// <summary>Axis values nearer zero than this read as zero (keys give only -1, 0 or 1).</summary>
	public static float deadzone;

	private static bool _scanning;
	private static int _scanIndex, _scanSlot, _scanFrame;
	private static bool _scanMouseButtons, _scanJoyButtons, _scanKeyboard;

	/// <summary>True while ChangeKey waits for a key.</summary>
	public static bool scanning
	{
		get { Poll(); return _scanning; }
	}

	public static void SetKey(string action, string primary)
	{
		int i = Find(action);
		if (i < 0)
		{
			i = _inputLength++;
			_inputName[i] = action;
		}
		_defaultPrimary[i] = _axisPrimary[i] = primary;
		_defaultSecondary[i] = _axisSecondary[i] = string.Empty;
		if (PlayerPrefs.HasKey("cInput_" + action + "_1"))
		{
			_axisPrimary[i] = PlayerPrefs.GetString("cInput_" + action + "_1");
			_axisSecondary[i] = PlayerPrefs.GetString("cInput_" + action + "_2");
		}
	}

	public static void SetAxis(string axis, string negativeAction, string positiveAction)
	{
		_axes[axis] = new string[] { negativeAction, positiveAction };
	}

	public static void SetAxis(string axis, string negativeAction, string positiveAction, float sensitivity)
	{
		SetAxis(axis, negativeAction, positiveAction);
	}

	public static void ForbidKey(KeyCode key)
	{
		_forbidden.Add(key);
	}

	public static bool IsKeyDefined(string action)
	{
		return Find(action) >= 0;
	}

	/// <summary>Back to the keys given by SetKey.</summary>
	public static void ResetInputs()
	{
		for (int i = 0; i < _inputLength; i++)
		{
			_axisPrimary[i] = _defaultPrimary[i];
			_axisSecondary[i] = _defaultSecondary[i];
		}
		SaveInputs();
	}

	private static void SaveInputs()
	{
		for (int i = 0; i < _inputLength; i++)
		{
			PlayerPrefs.SetString("cInput_" + _inputName[i] + "_1", _axisPrimary[i]);
			PlayerPrefs.SetString("cInput_" + _inputName[i] + "_2", _axisSecondary[i]);
		}
	}

	/// <summary>
	/// Waits for a new key for the action's slot (1 primary, 2 secondary). The flags say which
	/// kinds of input may be taken: mouse axes, mouse buttons, joystick axes, joystick buttons,
	/// keyboard. Escape cancels; forbidden keys are ignored.
	/// </summary>
	public static void ChangeKey(string action, int slot, bool mouseAxis, bool mouseButtons, bool joystickAxis, bool joystickButtons, bool keyboard)
	{
		int i = Find(action);
		if (i < 0) return;
		_scanning = true;
		_scanIndex = i;
		_scanSlot = slot;
		_scanFrame = Time.frameCount;
		_scanMouseButtons = mouseButtons;
		_scanJoyButtons = joystickButtons;
		_scanKeyboard = keyboard;
	}

	/// <summary>Index 0 is the action's name, 1 and 2 its keys ("None" when unbound).</summary>
	public static string GetText(string action, int index)
	{
		Poll();
		int i = Find(action);
		if (i < 0) return string.Empty;
		if (index == 0) return _inputName[i];
		string name = index == 1 ? _axisPrimary[i] : _axisSecondary[i];
		return string.IsNullOrEmpty(name) ? "None" : name;
	}

	public static bool GetKey(string action)
	{
		return Read(action, 0);
	}

	public static bool GetKeyDown(string action)
	{
		return Read(action, 1);
	}

	public static bool GetButton(string action)
	{
		return Read(action, 0);
	}

	public static bool GetButtonDown(string action)
	{
		return Read(action, 1);
	}

	public static float GetAxis(string axis)
	{
		return GetAxisRaw(axis);
	}

	public static float GetAxisRaw(string axis)
	{
		string[] pair;
		if (!_axes.TryGetValue(axis, out pair)) return 0f;
		float v = (GetKey(pair[1]) ? 1f : 0f) - (GetKey(pair[0]) ? 1f : 0f);
		return Math.Abs(v) < deadzone ? 0f : v;
	}

	private static int Find(string action)
	{
		for (int i = 0; i < _inputLength; i++)
		{
			if (_inputName[i] == action) return i;
		}
		return -1;
	}

	// mode 0: held, 1: went down this frame.
	private static bool Read(string action, int mode)
	{
		Poll();
		int i = Find(action);
		if (i < 0) return false;
		return ReadKey(_axisPrimary[i], mode) || ReadKey(_axisSecondary[i], mode);
	}

	private static bool ReadKey(string name, int mode)
	{
		KeyCode key;
		if (string.IsNullOrEmpty(name) || !Enum.TryParse<KeyCode>(name, out key)) return false;
		return mode == 0 ? Input.GetKey(key) : Input.GetKeyDown(key);
	}

	// A scan takes the first allowed key that went down after the frame ChangeKey was called in.
	private static void Poll()
	{
		if (!_scanning || Time.frameCount == _scanFrame) return;
		foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
		{
			if (key == KeyCode.None || !Input.GetKeyDown(key)) continue;
			if (key == KeyCode.Escape)
			{
				_scanning = false;
				return;
			}
			if (_forbidden.Contains(key)) continue;
			string name = key.ToString();
			bool allowed;
			if (name.StartsWith("Mouse")) allowed = _scanMouseButtons;
			else if (name.StartsWith("Joystick")) allowed = _scanJoyButtons;
			else allowed = _scanKeyboard;
			if (!allowed) continue;
			// A key serves one action: it is taken off any other slot it was on.
			for (int i = 0; i < _inputLength; i++)
			{
				if (_axisPrimary[i] == name) _axisPrimary[i] = string.Empty;
				if (_axisSecondary[i] == name) _axisSecondary[i] = string.Empty;
			}
			if (_scanSlot == 1) _axisPrimary[_scanIndex] = name;
			else _axisSecondary[_scanIndex] = name;
			_scanning = false;
			SaveInputs();
			return;
		}
	}
}
