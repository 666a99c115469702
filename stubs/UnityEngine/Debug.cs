// Stand-in for the Unity engine's Debug (only what the game calls).
using System;

namespace UnityEngine {
	// Messages go to stderr, so they do not mix with the game's text on stdout.
	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}
}
