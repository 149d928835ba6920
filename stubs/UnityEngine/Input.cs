// Stand-in for Unity's Input: a device whose mouse, touches, axes and buttons the host sets; no engine is available here.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}

		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		static readonly HashSet<int> mouse = new HashSet<int>();
		static readonly HashSet<int> mouseBefore = new HashSet<int>();
		static readonly HashSet<(string, int)> buttons = new HashSet<(string, int)>();
		static readonly HashSet<(string, int)> buttonsBefore = new HashSet<(string, int)>();
		static readonly Dictionary<(string, int), float> axes = new Dictionary<(string, int), float>();
		static string[] joystickNames = new string[0];
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; set; }

		public static Touch[] touches
		{
			get { return touchList; }
			set { touchList = value ?? new Touch[0]; }
		}

		public static int touchCount => touchList.Length;

		public static bool GetMouseButton(int b) => mouse.Contains(b);

		public static bool GetMouseButtonDown(int b) => mouse.Contains(b) && !mouseBefore.Contains(b);

		public static bool GetMouseButtonUp(int b) => !mouse.Contains(b) && mouseBefore.Contains(b);

		/// <summary>
		/// An axis that was never set gives 0 here, unlike Unity, which throws ArgumentException
		/// for an axis not defined in its input settings. The value comes back exactly as set, with
		/// no smoothing.
		/// </summary>
		public static float GetAxis(string axisName, int playerIndex = 0) => axes.TryGetValue((axisName, playerIndex), out float v) ? v : 0f;

		/// <summary>
		/// An unknown button gives false here, where Unity throws ArgumentException.
		/// </summary>
		public static bool GetButton(string buttonName, int playerIndex = 0) => buttons.Contains((buttonName, playerIndex));

		public static bool GetButtonDown(string buttonName, int playerIndex = 0) => buttons.Contains((buttonName, playerIndex)) && !buttonsBefore.Contains((buttonName, playerIndex));

		public static string[] GetJoystickNames() => (string[])joystickNames.Clone();

		public static void SetMouseButton(int b, bool pressed)
		{
			if (pressed)
				mouse.Add(b);
			else
				mouse.Remove(b);
		}

		public static void SetAxis(string name, int playerIndex, float v)
		{
			axes[(name, playerIndex)] = v;
		}

		public static void SetButton(string name, int playerIndex, bool pressed)
		{
			if (pressed)
				buttons.Add((name, playerIndex));
			else
				buttons.Remove((name, playerIndex));
		}

		public static void SetJoystickNames(params string[] names)
		{
			joystickNames = names ?? new string[0];
		}

		internal static void EndFrame()
		{
			mouseBefore.Clear();
			mouseBefore.UnionWith(mouse);
			buttonsBefore.Clear();
			buttonsBefore.UnionWith(buttons);
		}

		internal static void Clear()
		{
			mouse.Clear();
			buttons.Clear();
			axes.Clear();
			EndFrame();
			joystickNames = new string[0];
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
