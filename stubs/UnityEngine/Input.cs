// Stand-in for the Unity engine (not the real engine): Input, as set by the host through the Set* members.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Space, UpArrow, DownArrow, RightArrow, LeftArrow, KeypadPlus, KeypadMinus,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool mouse0;

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; }

		public static bool GetKey(KeyCode key) => held.Contains(key);
		// True during the one frame after the change.
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		/// <summary>
		/// Returns the same value as GetAxis in this stub, with no difference between raw and
		/// smoothed input as there is in Unity.
		/// </summary>
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		/// <summary>
		/// Only button 0 can read true here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouse0;

		// Host only (not in Unity).
		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown ? held.Add(key) : held.Remove(key)) (isDown ? down : up).Add(key);
		}

		public static void SetButton(string name, bool isDown)
		{
			if (isDown) buttons.Add(name);
			else buttons.Remove(name);
		}

		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetAcceleration(Vector3 value) => acceleration = value;

		public static void SetMouse(float x, float y, bool? button0Down)
		{
			mousePosition = new Vector3(x, y, 0f);
			if (button0Down.HasValue) mouse0 = button0Down.Value;
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			buttons.Clear();
			axes.Clear();
			mouse0 = false;
			mousePosition = acceleration = Vector3.zero;
		}
	}
}
