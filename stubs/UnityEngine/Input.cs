// A plain stand-in for the Unity engine, written for this project from the scripts' calls.
// Input is scripted by the host: it holds keys by Unity key name for each frame it steps.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Space, Escape, Semicolon, Colon, Comma, Period,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		static bool click, clickbefore;
		/// <summary>Axes other than Horizontal and Vertical, which the host may set; 0 by default.</summary>
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;

		/// <summary>The key name Unity gives a KeyCode, as GetKey(string) takes it.</summary>
		public static string Name(KeyCode k)
		{
			string s = k.ToString();
			if (s.Length == 1) { return s.ToLowerInvariant(); }
			if (s.StartsWith("Alpha")) { return s.Substring(5); }
			if (s.StartsWith("Keypad"))
			{
				string rest = s.Substring(6);
				switch (rest)
				{
					case "Period": return "[.]";
					case "Divide": return "[/]";
					case "Multiply": return "[*]";
					case "Minus": return "[-]";
					case "Plus": return "[+]";
				}
				return "[" + rest + "]";
			}
			switch (k)
			{
				case KeyCode.Semicolon: return ";";
				case KeyCode.Colon: return ":";
				case KeyCode.Comma: return ",";
				case KeyCode.Period: return ".";
			}
			return s.Replace("Control", "Ctrl").Replace("Left", "left ").Replace("Right", "right ").ToLowerInvariant();
		}

		/// <summary>Called by the host at the start of each frame with the keys held in it, and
		/// whether the left mouse button is down.</summary>
		internal static void BeginFrame(string[] keys)
		{
			before = held;
			held = new HashSet<string>(keys);
			clickbefore = click;
			click = held.Contains("mouse 0");
		}
		internal static void Reset()
		{
			held.Clear(); before.Clear(); click = clickbefore = false;
			axes.Clear(); touches.Clear(); mousePosition = Vector3.zero;
		}
		internal static bool clicked { get { return click && !clickbefore; } }

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(Name(key)) && !before.Contains(Name(key)); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(Name(key)) && before.Contains(Name(key)); }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return held.Contains(name) && !before.Contains(name); }

		public static float GetAxisRaw(string name)
		{
			if (name == "Horizontal") { return Pair("right", "d") - Pair("left", "a"); }
			if (name == "Vertical") { return Pair("up", "w") - Pair("down", "s"); }
			return axes.TryGetValue(name, out float v) ? v : 0f;
		}
		public static float GetAxis(string name) { return GetAxisRaw(name); }
		static float Pair(string a, string b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class GUI
	{
		/// <summary>True on the frame the left button goes down inside the rect; GUI y counts from
		/// the top of the screen.</summary>
		public static bool Button(Rect position, string text)
		{
			Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			return Input.clicked && position.Contains(p);
		}
	}
}
