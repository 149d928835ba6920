// Stand-in for Unity's Application, Screen and Debug; no engine is available here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		public static List<string> openedURLs = new List<string>();

		public static string version { get; set; } = "1.0";

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;

		public static int height { get; private set; } = 720;

		/// <summary>
		/// The fullscreen argument is ignored here, unlike Unity, which also switches the
		/// fullscreen mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void Log(object message, Object context)
		{
			Console.WriteLine(message);
		}
	}
}
