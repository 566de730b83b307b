// Stand-in for the Unity engine (not the real engine): Debug (log lines go to standard output) and Application.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message, Object context = null) => Console.WriteLine(message ?? "Null");
		public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message, Object context = null) => Console.WriteLine("Error: " + message);
		// Scene view drawing: nothing to draw here.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		// The desktop player of this machine.
		public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
			: OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

		// Loads at once, beside what is already there, by running the builder the host added under that name.
		public static void LoadLevelAdditive(string name)
		{
			if (Host.scenes.TryGetValue(name, out Action build)) build();
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}
	}
}
